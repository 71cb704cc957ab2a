/*
 * Fully audited, multi-tenant ABP aggregate root holding a schedule's name, description, optional
 * user and Imei, creation time, status and integer priority.
 */
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.Schedule.Schedules;

public class ScheduleEntity : FullAuditedAggregateRoot<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public Guid? UserId { get; set; }
    public string Imei { get; set; }
    public DateTime? CreateTime { get; set; }
    public ScheduleStatus Status { get; set; }
    public int Priority { get; set; }

    /// <summary>
    /// Leaves every property at its default, so Status starts as NotStarted and Priority as 0.
    /// </summary>
    public ScheduleEntity()
    {
    }

    /// <summary>
    /// Passes id to the base key and copies each argument; TenantId is not a parameter, and imei
    /// comes last in the list though it is declared earlier.
    /// </summary>
    public ScheduleEntity(Guid id, string name, string description, Guid? userId, DateTime? createTime, ScheduleStatus status, int priority, string imei) : base(id)
    {
        Name = name;
        Description = description;
        UserId = userId;
        CreateTime = createTime;
        Status = status;
        Priority = priority;
        Imei = imei;
    }
}
