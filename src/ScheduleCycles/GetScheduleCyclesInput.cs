/*
 * Paged, sorted query for schedule cycles, with optional filters. CreateTimeMin and CreateTimeMax
 * bound the creation time, and the base class adds the sorting, skip count and page size.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.ScheduleCycles;

public class GetScheduleCyclesInput : PagedAndSortedResultRequestDto
{
    public string FilterText { get; set; }
    public string Cron { get; set; }
    public DateTime? CreateTimeMin { get; set; }
    public DateTime? CreateTimeMax { get; set; }
    public Guid? UserId { get; set; }
    public Guid? ScheduleId { get; set; }
}
