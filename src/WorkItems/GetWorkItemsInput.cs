/*
 * Optional filters on free text, name, description, schedule, completion flag, completed-time
 * range, user, Imei and creation-time range, on top of ABP paging and sorting; each matches one
 * filter of the work item repository's list query.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.WorkItems;

public class GetWorkItemsInput : PagedAndSortedResultRequestDto
{
    public string FilterText { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public Guid? ScheduleId { get; set; }
    public bool? IsCompleted { get; set; }
    public DateTime? CompletedTimeMin { get; set; }
    public DateTime? CompletedTimeMax { get; set; }
    public Guid? UserId { get; set; }
    public string Imei { get; set; }
    public DateTime? CreateTimeMin { get; set; }
    public DateTime? CreateTimeMax { get; set; }
}
