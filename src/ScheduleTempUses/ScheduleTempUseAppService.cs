/*
 * Exposes paged listing, single fetch, create, update and delete for ScheduleTempUse records by
 * handing each call to the injected repository and converting between entities and DTOs with
 * ObjectMapper. The RemoteService attribute turns off ABP's automatic HTTP API for this class, so
 * it is reached only through its interface. No authorization attribute is applied here. New
 * records take their tenant from the current context rather than from the input.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Microsoft.Extensions.Logging;
using System.Linq.Dynamic.Core;
using Jalrinix.Schedule.ScheduleTempUses;
namespace Jalrinix.Schedule.ScheduleTempUses
{
    /// <summary>
    /// ScheduleTempUse应用服务接口实现
    /// </summary>
    [RemoteService(IsEnabled = false)]
    public class ScheduleTempUseAppService : ApplicationService, IScheduleTempUseAppService
    {
        /// <summary>
        /// The only dependency. Every method goes through it, and the service holds no other state
        /// between calls.
        /// </summary>
        private readonly IScheduleTempUseRepository _scheduleTempUseRepository;
        public ScheduleTempUseAppService(IScheduleTempUseRepository scheduleTempUseRepository)
        {
            _scheduleTempUseRepository = scheduleTempUseRepository;
        }
        #region CRUD
        public virtual async Task<PagedResultDto<ScheduleTempUseDto>> GetListAsync(GetScheduleTempUsesInput input)
        {
            // Count and page get the same filters, so TotalCount covers the whole filtered set,
            // not the page. For example, with 45 matches, MaxResultCount 10 and SkipCount 40,
            // Items holds 5 and TotalCount is 45.
            var totalCount = await _scheduleTempUseRepository.GetCountAsync(input.FilterText, input.ScheduleTempId, input.ScheduleId, input.UserId);

            var items = await _scheduleTempUseRepository.GetListAsync(
                input.FilterText, 
                input.ScheduleTempId,
                input.ScheduleId,
                input.UserId,
                input.Sorting, 
                input.MaxResultCount, 
                input.SkipCount);
            return new PagedResultDto<ScheduleTempUseDto>
            {
                TotalCount = totalCount,
                Items = ObjectMapper.Map<List<ScheduleTempUse>, List<ScheduleTempUseDto>>(items)
            };
        }
        public virtual async Task<ScheduleTempUseDto> GetAsync(Guid id)
        {
            return ObjectMapper.Map<ScheduleTempUse, ScheduleTempUseDto>(await _scheduleTempUseRepository.GetAsync(id));
        }
        public virtual async Task DeleteAsync(Guid id)
        {
            await _scheduleTempUseRepository.DeleteAsync(id);
        }
        public virtual async Task<ScheduleTempUseDto> CreateAsync(ScheduleTempUseCreateDto input)
        {
            var model = ObjectMapper.Map<ScheduleTempUseCreateDto, ScheduleTempUse>(input);
            // Assigned after mapping, so the tenant always comes from the current context.
            // CurrentTenant.Id is null when no tenant is active.
            model.TenantId = CurrentTenant.Id;
            // Passing true saves at once, so the record is stored before the DTO is built from it.
            model = await _scheduleTempUseRepository.InsertAsync(model, true);
            return ObjectMapper.Map<ScheduleTempUse, ScheduleTempUseDto>(model);
        }
        public virtual async Task<ScheduleTempUseDto> UpdateAsync(Guid id, ScheduleTempUseUpdateDto input)
        {
            // Load first, then map the input onto that same instance. Any field the update DTO
            // lacks keeps its stored value.
            var model = await _scheduleTempUseRepository.GetAsync(id);
            ObjectMapper.Map(input, model);
            model = await _scheduleTempUseRepository.UpdateAsync(model);
            return ObjectMapper.Map<ScheduleTempUse, ScheduleTempUseDto>(model);
        }
        #endregion
    }
}
