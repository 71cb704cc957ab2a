/*
 * Offers paged listing, single fetch, create, update and delete for UserBusinessType records,
 * which pair a user with a business type and a frequency. Each call is passed to the injected
 * repository, and ObjectMapper converts entities to DTOs and back. The class is not exposed as a
 * remote API and carries no authorization attribute. On create, the record is stamped with the
 * current tenant and saved immediately.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Microsoft.Extensions.Logging;
using System.Linq.Dynamic.Core;
using Jalrinix.Schedule.UserBusinessTypes;
namespace Jalrinix.Schedule.UserBusinessTypes
{
    /// <summary>
    /// UserBusinessType应用服务接口实现
    /// </summary>
    [RemoteService(IsEnabled = false)]
    public class UserBusinessTypeAppService : ScheduleAppBaseService, IUserBusinessTypeAppService
    {
        /// <summary>
        /// Single data source, assigned in the constructor and used by every method.
        /// </summary>
        private readonly IUserBusinessTypeRepository _userBusinessTypeRepository;
        public UserBusinessTypeAppService(IUserBusinessTypeRepository userBusinessTypeRepository)
        {
            _userBusinessTypeRepository = userBusinessTypeRepository;
        }
        #region CRUD
        public virtual async Task<PagedResultDto<UserBusinessTypeDto>> GetListAsync(GetUserBusinessTypesInput input)
        {
            // FrequencyMin and FrequencyMax bound a range on the frequency. Both bounds go
            // unchanged to the count and to the page query, so the total and the returned items
            // always agree on the same range.
            var totalCount = await _userBusinessTypeRepository.GetCountAsync(input.FilterText, input.BusinessType, input.UserId, input.FrequencyMin, input.FrequencyMax);

            var items = await _userBusinessTypeRepository.GetListAsync(
                input.FilterText,
                input.BusinessType,
                input.UserId,
                input.FrequencyMin,
                input.FrequencyMax,
                input.Sorting,
                input.MaxResultCount,
                input.SkipCount);
            return new PagedResultDto<UserBusinessTypeDto>
            {
                TotalCount = totalCount,
                Items = ObjectMapper.Map<List<UserBusinessType>, List<UserBusinessTypeDto>>(items)
            };
        }
        public virtual async Task<UserBusinessTypeDto> GetAsync(Guid id)
        {
            return ObjectMapper.Map<UserBusinessType, UserBusinessTypeDto>(await _userBusinessTypeRepository.GetAsync(id));
        }
        public virtual async Task DeleteAsync(Guid id)
        {
            await _userBusinessTypeRepository.DeleteAsync(id);
        }
        public virtual async Task<UserBusinessTypeDto> CreateAsync(UserBusinessTypeCreateDto input)
        {
            var model = ObjectMapper.Map<UserBusinessTypeCreateDto, UserBusinessType>(input);
            // The tenant is taken from the ambient context after mapping, so the input cannot set
            // it. The value is null when no tenant is active.
            model.TenantId = CurrentTenant.Id;
            // Passing true saves right away, so the returned DTO reflects a committed row.
            model = await _userBusinessTypeRepository.InsertAsync(model, true);
            return ObjectMapper.Map<UserBusinessType, UserBusinessTypeDto>(model);
        }
        public virtual async Task<UserBusinessTypeDto> UpdateAsync(Guid id, UserBusinessTypeUpdateDto input)
        {
            // Mapping onto the loaded entity, not onto a new one, keeps properties the update DTO
            // does not carry.
            var model = await _userBusinessTypeRepository.GetAsync(id);
            ObjectMapper.Map(input, model);
            model = await _userBusinessTypeRepository.UpdateAsync(model);
            return ObjectMapper.Map<UserBusinessType, UserBusinessTypeDto>(model);
        }
        #endregion
    }
}
