/*
 * Paged, sorted query for schedule templates, filterable by name, description, user and a
 * CreateTime range given by the Min and Max pair.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.ScheduleTemps;

public class GetScheduleTempsInput : PagedAndSortedResultRequestDto
{
    public string FilterText { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public Guid? UserId { get; set; }
    public DateTime? CreateTimeMin { get; set; }
    public DateTime? CreateTimeMax { get; set; }
}
