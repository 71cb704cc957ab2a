/*
 * Paged, sorted query for template business links, filterable by template, business type and
 * business id.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.ScheduleTemps;

public class GetScheduleBusinessTempsInput : PagedAndSortedResultRequestDto
{
    public string FilterText { get; set; }
    public Guid? ScheduleTempId { get; set; }
    public string BusinessType { get; set; }
    public Guid? BusinessId { get; set; }
}
