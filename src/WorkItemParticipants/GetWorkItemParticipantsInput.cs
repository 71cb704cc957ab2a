/*
 * Paged, sorted input with optional free text, work item id and user id filters.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.WorkItemParticipants;

public class GetWorkItemParticipantsInput : PagedAndSortedResultRequestDto
{
    public string FilterText { get; set; }
    public Guid? WorkItemId { get; set; }
    public Guid? UserId { get; set; }
}
