/*
 * Adds three optional filters to the paging and sorting fields inherited from ABP's request type.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.ScheduleBusinesses;

public class GetScheduleBusinessesInput : PagedAndSortedResultRequestDto
{
    public string FilterText { get; set; }
    public Guid? ScheduleId { get; set; }
    public string BusinessType { get; set; }
}
