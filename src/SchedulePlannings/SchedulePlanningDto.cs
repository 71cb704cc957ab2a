/*
 * Returned view of a planning: the Id from EntityDto plus the schedule id and all four nullable
 * times.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.SchedulePlannings;

public class SchedulePlanningDto : EntityDto<Guid>
{
    public Guid ScheduleId { get; set; }
    public DateTime? PlanStartTime { get; set; }
    public DateTime? PlanEndTime { get; set; }
    public DateTime? ActualStartTime { get; set; }
    public DateTime? ActualEndTime { get; set; }
}
