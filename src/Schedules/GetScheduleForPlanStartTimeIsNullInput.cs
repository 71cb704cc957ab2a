/*
 * ABP paging and sorting plus one optional user id filter.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.Schedules;

public class GetScheduleForPlanStartTimeIsNullInput : PagedAndSortedResultRequestDto
{
    public Guid? UserId { get; set; }
}
