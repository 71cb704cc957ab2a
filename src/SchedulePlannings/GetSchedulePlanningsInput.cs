/*
 * Paged, sorted query for schedule plannings. Each of the four timestamps, planned and actual
 * start and end, gets its own optional Min and Max bound, and ScheduleId narrows the query to one
 * schedule.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.SchedulePlannings;

public class GetSchedulePlanningsInput : PagedAndSortedResultRequestDto
{
    public string FilterText { get; set; }
    public Guid? ScheduleId { get; set; }
    public DateTime? PlanStartTimeMin { get; set; }
    public DateTime? PlanStartTimeMax { get; set; }
    public DateTime? PlanEndTimeMin { get; set; }
    public DateTime? PlanEndTimeMax { get; set; }
    public DateTime? ActualStartTimeMin { get; set; }
    public DateTime? ActualStartTimeMax { get; set; }
    public DateTime? ActualEndTimeMin { get; set; }
    public DateTime? ActualEndTimeMax { get; set; }
}
