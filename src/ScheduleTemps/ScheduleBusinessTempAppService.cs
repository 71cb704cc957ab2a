/*
 * Provides paged listing, single fetch, create, update and delete for ScheduleBusinessTemp
 * records, which link a schedule template to a business type and id. Each method forwards to the
 * injected repository, and ObjectMapper converts between entities and DTOs in both directions.
 * Automatic remote exposure is switched off for this class, and it declares no permission checks
 * of its own. Lookups, deletes and updates are all keyed by the record's Guid id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Microsoft.Extensions.Logging;
using System.Linq.Dynamic.Core;
using Jalrinix.Schedule.ScheduleTemps;
namespace Jalrinix.Schedule.ScheduleTemps
{
    /// <summary>
    /// ScheduleBusinessTemp应用服务接口实现
    /// </summary>
    [RemoteService(IsEnabled = false)]
    public class ScheduleBusinessTempAppService : ScheduleAppBaseService, IScheduleBusinessTempAppService
    {
        /// <summary>
        /// The service's only state. It is set once in the constructor and shared by every method.
        /// </summary>
        private readonly IScheduleBusinessTempRepository _scheduleBusinessTempRepository;
        public ScheduleBusinessTempAppService(IScheduleBusinessTempRepository scheduleBusinessTempRepository)
        {
            _scheduleBusinessTempRepository = scheduleBusinessTempRepository;
        }
        #region CRUD
        public virtual async Task<PagedResultDto<ScheduleBusinessTempDto>> GetListAsync(GetScheduleBusinessTempsInput input)
        {
            // The filters are ScheduleTempId, BusinessType and BusinessId plus free text. The same
            // four go to the count and to the page query, so TotalCount describes the filtered set
            // and not just the returned slice.
            var totalCount = await _scheduleBusinessTempRepository.GetCountAsync(input.FilterText, input.ScheduleTempId, input.BusinessType, input.BusinessId);

            var items = await _scheduleBusinessTempRepository.GetListAsync(
                input.FilterText, 
                input.ScheduleTempId,
                input.BusinessType,
                input.BusinessId,
                input.Sorting, 
                input.MaxResultCount, 
                input.SkipCount);
            return new PagedResultDto<ScheduleBusinessTempDto>
            {
                TotalCount = totalCount,
                Items = ObjectMapper.Map<List<ScheduleBusinessTemp>, List<ScheduleBusinessTempDto>>(items)
            };
        }
        public virtual async Task<ScheduleBusinessTempDto> GetAsync(Guid id)
        {
            return ObjectMapper.Map<ScheduleBusinessTemp, ScheduleBusinessTempDto>(await _scheduleBusinessTempRepository.GetAsync(id));
        }
        public virtual async Task DeleteAsync(Guid id)
        {
            await _scheduleBusinessTempRepository.DeleteAsync(id);
        }
        public virtual async Task<ScheduleBusinessTempDto> CreateAsync(ScheduleBusinessTempCreateDto input)
        {
            // Unlike the other create methods in this document, this one assigns no TenantId. The
            // stored record holds only what the create DTO mapping supplies.
            var model = ObjectMapper.Map<ScheduleBusinessTempCreateDto, ScheduleBusinessTemp>(input);
            // Passing true commits the insert immediately, before the result is mapped back.
            model = await _scheduleBusinessTempRepository.InsertAsync(model, true);
            return ObjectMapper.Map<ScheduleBusinessTemp, ScheduleBusinessTempDto>(model);
        }
        public virtual async Task<ScheduleBusinessTempDto> UpdateAsync(Guid id, ScheduleBusinessTempUpdateDto input)
        {
            // The entity is fetched and then overwritten in place by the mapping. Properties
            // absent from the update DTO therefore survive the update unchanged.
            var model = await _scheduleBusinessTempRepository.GetAsync(id);
            ObjectMapper.Map(input, model);
            model = await _scheduleBusinessTempRepository.UpdateAsync(model);
            return ObjectMapper.Map<ScheduleBusinessTemp, ScheduleBusinessTempDto>(model);
        }
        #endregion
    }
}
