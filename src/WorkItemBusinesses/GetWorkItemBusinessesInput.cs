/*
 * Optional free text, work item, business type and business id filters with ABP paging and
 * sorting; BusinessExecId has no filter.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.WorkItemBusinesses;

public class GetWorkItemBusinessesInput : PagedAndSortedResultRequestDto
{
    public string FilterText { get; set; }
    public Guid? WorkItemId { get; set; }
    public string BusinessType { get; set; }
    public Guid? BusinessId { get; set; }
}
