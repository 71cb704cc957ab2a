/*
 * Contract for the business-type application service: paged and filtered listing, fetch by id,
 * create, update and delete, plus two lookups driven by a key string, one returning a DTO and one
 * only a name.
 */
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Jalrinix.Schedule.BusinessTypeEntities;

public interface IBusinessTypeEntityAppService : IApplicationService
{
    Task<PagedResultDto<BusinessTypeEntityDto>> GetListAsync(GetBusinessTypeEntitiesInput input);

    Task<BusinessTypeEntityDto> GetAsync(Guid id);

    Task DeleteAsync(Guid id);

    Task<BusinessTypeEntityDto> CreateAsync(BusinessTypeEntityCreateDto input);

    Task<BusinessTypeEntityDto> UpdateAsync(Guid id, BusinessTypeEntityUpdateDto input);

    Task<BusinessTypeEntityDto> GetBaseBusinessType(string key);

    Task<string> GetBusinessTypeNameByKey(string key);
}
