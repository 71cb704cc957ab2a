/*
 * Tenant-scoped reminder rule text for a schedule, with an optional user and creation time. It is
 * built on FullAuditedAggregateRoot, which adds full audit and soft-delete fields.
 */
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.Schedule.ScheduleRemindConfigs;

public class ScheduleRemindConfig : FullAuditedAggregateRoot<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }
    public Guid ScheduleId { get; set; }
    public string RemindRule { get; set; }
    public DateTime? CreateTime { get; set; }
    public Guid? UserId { get; set; }

    /// <summary>
    /// Leaves Id at its default and every other field null.
    /// </summary>
    public ScheduleRemindConfig()
    {
    }

    /// <summary>
    /// Hands id to the base and copies the remaining arguments. TenantId is not assigned, so a
    /// caller must set it separately.
    /// </summary>
    public ScheduleRemindConfig(Guid id, Guid scheduleId, string remindRule, DateTime? createTime, Guid? userId) : base(id)
    {
        ScheduleId = scheduleId;
        RemindRule = remindRule;
        CreateTime = createTime;
        UserId = userId;
    }
}
