/*
 * Paged, sorted input with optional free text, work item id and label filters.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.WorkItemLabels;

public class GetWorkItemLabelsInput : PagedAndSortedResultRequestDto
{
    public string FilterText { get; set; }
    public Guid? WorkItemId { get; set; }
    public string Label { get; set; }
}
