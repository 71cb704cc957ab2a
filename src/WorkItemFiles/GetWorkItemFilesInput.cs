/*
 * Paged, sorted input filtering on free text, work item id and a Guid file token.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.WorkItemFiles;

public class GetWorkItemFilesInput : PagedAndSortedResultRequestDto
{
    public string FilterText { get; set; }
    public Guid? WorkItemId { get; set; }
    public Guid? FileToken { get; set; }
}
