/*
 * Declares get-list, get, delete, create and update operations on UserBusinessType in terms of
 * DTOs; the list call returns ABP's PagedResultDto, which holds the items together with a total
 * count.
 */
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Jalrinix.Schedule.UserBusinessTypes;

public interface IUserBusinessTypeAppService : IApplicationService
{
    Task<PagedResultDto<UserBusinessTypeDto>> GetListAsync(GetUserBusinessTypesInput input);

    Task<UserBusinessTypeDto> GetAsync(Guid id);

    Task DeleteAsync(Guid id);

    Task<UserBusinessTypeDto> CreateAsync(UserBusinessTypeCreateDto input);

    Task<UserBusinessTypeDto> UpdateAsync(Guid id, UserBusinessTypeUpdateDto input);
}
