/*
 * Input for creating a planning; any of the four times may be null.
 */
namespace Jalrinix.Schedule.SchedulePlannings;

public class SchedulePlanningCreateDto
{
    public Guid ScheduleId { get; set; }
    public DateTime? PlanStartTime { get; set; }
    public DateTime? PlanEndTime { get; set; }
    public DateTime? ActualStartTime { get; set; }
    public DateTime? ActualEndTime { get; set; }
}
