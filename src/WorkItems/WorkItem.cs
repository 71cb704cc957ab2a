/*
 * Fully audited, multi-tenant ABP aggregate root for a work item with an optional ScheduleId, a
 * completion flag with an optional completion time, and an optional user, Imei and creation time.
 */
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.Schedule.WorkItems;

public class WorkItem : FullAuditedAggregateRoot<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public Guid? ScheduleId { get; set; }
    public bool IsCompleted { get; set; }
    public DateTime? CompletedTime { get; set; }
    public Guid? UserId { get; set; }
    public string Imei { get; set; }
    public DateTime? CreateTime { get; set; }

    public WorkItem()
    {
    }

    /// <summary>
    /// Passes id to the base key and copies each argument; Imei and TenantId are not parameters, so
    /// they stay null until assigned, and nothing here ties isCompleted to completedTime.
    /// </summary>
    public WorkItem(Guid id, string name, string description, Guid? scheduleId, bool isCompleted, DateTime? completedTime, Guid? userId, DateTime? createTime) : base(id)
    {
        Name = name;
        Description = description;
        ScheduleId = scheduleId;
        IsCompleted = isCompleted;
        CompletedTime = completedTime;
        UserId = userId;
        CreateTime = createTime;
    }
}
