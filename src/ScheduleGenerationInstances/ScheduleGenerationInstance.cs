/*
 * Tenant-scoped, fully audited record that ties a schedule to one of its cycles, with an optional
 * creation time.
 */
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.Schedule.ScheduleGenerationInstances;

public class ScheduleGenerationInstance : FullAuditedEntity<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }
    public Guid ScheduleId { get; set; }
    public Guid ScheduleCycleId { get; set; }
    public DateTime? CreateTime { get; set; }
}
