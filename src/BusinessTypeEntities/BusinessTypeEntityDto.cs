/*
 * Returned shape of a business type: its Guid id plus name, key and description.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.BusinessTypeEntities;

public class BusinessTypeEntityDto : EntityDto<Guid>
{
    public string Name { get; set; }
    public string Key { get; set; }
    public string Description { get; set; }
}
