/*
 * Tenant-scoped record of a template applied to a schedule, with an optional user and no audit
 * fields.
 */
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.Schedule.ScheduleTempUses;

public class ScheduleTempUse : Entity<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }
    public Guid ScheduleTempId { get; set; }
    public Guid ScheduleId { get; set; }
    public Guid? UserId { get; set; }
}
