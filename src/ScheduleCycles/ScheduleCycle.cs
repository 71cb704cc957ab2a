/*
 * Tenant-scoped record of cron text attached to a schedule, with an optional user and creation
 * time. FullAuditedEntity adds creation, modification and soft-delete audit fields.
 */
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.Schedule.ScheduleCycles;

public class ScheduleCycle : FullAuditedEntity<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }
    public string Cron { get; set; }
    public DateTime? CreateTime { get; set; }
    public Guid? UserId { get; set; }
    public Guid ScheduleId { get; set; }
}
