/*
 * Listing request for business types: skip, take and sorting from the paged base class, plus a
 * free-text filter and per-field filters.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.BusinessTypeEntities;

public class GetBusinessTypeEntitiesInput : PagedAndSortedResultRequestDto
{
    public string FilterText { get; set; }
    public string Name { get; set; }
    public string Key { get; set; }
    public string Description { get; set; }
}
