/*
 * Tenant-scoped planned and actual start and end times of one schedule, all nullable, on a plain
 * Entity with no audit fields.
 */
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.Schedule.SchedulePlannings;

public class SchedulePlanning : Entity<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }
    public Guid ScheduleId { get; set; }
    public DateTime? PlanStartTime { get; set; }
    public DateTime? PlanEndTime { get; set; }
    public DateTime? ActualStartTime { get; set; }
    public DateTime? ActualEndTime { get; set; }

    /// <summary>
    /// Leaves Id at its default and every time null.
    /// </summary>
    public SchedulePlanning()
    {
    }

    /// <summary>
    /// Passes id to the Entity base and copies the other arguments unchanged. TenantId is not set
    /// here, so it stays null unless assigned afterwards.
    /// </summary>
    public SchedulePlanning(Guid id, Guid scheduleId, DateTime? planStartTime, DateTime? planEndTime, DateTime? actualStartTime, DateTime? actualEndTime) : base(id)
    {
        ScheduleId = scheduleId;
        PlanStartTime = planStartTime;
        PlanEndTime = planEndTime;
        ActualStartTime = actualStartTime;
        ActualEndTime = actualEndTime;
    }
}
