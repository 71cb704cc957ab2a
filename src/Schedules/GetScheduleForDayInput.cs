/*
 * Paged, sorted query input with an optional user filter and optional lower and upper bounds on
 * plan start time.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.Schedules;

public class GetScheduleForDayInput : PagedAndSortedResultRequestDto
{
    public Guid? UserId { get; set; }
    public DateTime? PlanStartTimeMin { get; set; }
    public DateTime? PlanStartTimeMax { get; set; }
}
