/*
 * Tenant-scoped schedule template with a name, a description, an optional user and an optional
 * creation time. FullAuditedAggregateRoot adds full audit and soft-delete fields.
 */
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.Schedule.ScheduleTemps;

public class ScheduleTemp : FullAuditedAggregateRoot<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public Guid? UserId { get; set; }
    public DateTime? CreateTime { get; set; }
}
