/*
 * Paged, sorted query for reminder configs. It filters by schedule, rule text, an optional user
 * and a CreateTime range given by the Min and Max pair.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.ScheduleRemindConfigs;

public class GetScheduleRemindConfigsInput : PagedAndSortedResultRequestDto
{
    public string FilterText { get; set; }
    public Guid? ScheduleId { get; set; }
    public string RemindRule { get; set; }
    public DateTime? CreateTimeMin { get; set; }
    public DateTime? CreateTimeMax { get; set; }
    public Guid? UserId { get; set; }
}
