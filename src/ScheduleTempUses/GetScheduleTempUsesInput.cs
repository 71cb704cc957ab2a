/*
 * Paged, sorted query for template uses, filterable by template, schedule and user.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.ScheduleTempUses;

public class GetScheduleTempUsesInput : PagedAndSortedResultRequestDto
{
    public string FilterText { get; set; }
    public Guid? ScheduleTempId { get; set; }
    public Guid? ScheduleId { get; set; }
    public Guid? UserId { get; set; }
}
