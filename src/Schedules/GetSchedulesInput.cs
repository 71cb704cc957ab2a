/*
 * Optional filters on free text, name, description, user, a creation-time range and status, on top
 * of ABP's Sorting, SkipCount and MaxResultCount.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.Schedules;

public class GetSchedulesInput : PagedAndSortedResultRequestDto
{
    public string FilterText { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public Guid? UserId { get; set; }
    public DateTime? CreateTimeMin { get; set; }
    public DateTime? CreateTimeMax { get; set; }
    public ScheduleStatus? Status { get; set; }
}
