/*
 * Paged, sorted query for schedule participants, filterable by user and by schedule.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.ScheduleParticipants;

public class GetScheduleParticipantsInput : PagedAndSortedResultRequestDto
{
    public string FilterText { get; set; }
    public Guid? UserId { get; set; }
    public Guid? ScheduleId { get; set; }
}
