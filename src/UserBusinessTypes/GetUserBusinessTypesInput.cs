/*
 * Optional filters over UserBusinessType on free text, business type, user and a frequency minimum
 * and maximum, on top of ABP paging and sorting.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.UserBusinessTypes;

public class GetUserBusinessTypesInput : PagedAndSortedResultRequestDto
{
    public string FilterText { get; set; }
    public string BusinessType { get; set; }
    public Guid? UserId { get; set; }
    public int? FrequencyMin { get; set; }
    public int? FrequencyMax { get; set; }
}
