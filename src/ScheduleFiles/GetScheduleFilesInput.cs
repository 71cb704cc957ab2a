/*
 * Paged, sorted query for files attached to schedules, filterable by schedule and by file token.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.ScheduleFiles;

public class GetScheduleFilesInput : PagedAndSortedResultRequestDto
{
    public string FilterText { get; set; }
    public Guid? ScheduleId { get; set; }
    public Guid? FileToken { get; set; }
}
