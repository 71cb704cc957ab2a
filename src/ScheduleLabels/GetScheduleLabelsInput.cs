/*
 * Paged, sorted query for schedule labels, filterable by schedule and by label text.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.ScheduleLabels;

public class GetScheduleLabelsInput : PagedAndSortedResultRequestDto
{
    public string FilterText { get; set; }
    public Guid? ScheduleId { get; set; }
    public string Label { get; set; }
}
