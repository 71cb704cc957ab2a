/*
 * Application service for schedule cycle records, which carry a cron expression, a user, a
 * schedule and a creation time. It exposes a paged, filtered list and single-row get, create,
 * update and delete. Each of these passes straight through to the repository, with ObjectMapper
 * converting entities to and from DTOs. Create stamps the current tenant onto the new row, and the
 * service is enabled as a remote service.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Jalrinix.Schedule;
using System.Linq.Dynamic.Core;
using System.Collections.Generic;
using Microsoft.AspNetCore.Authorization;
using Volo.Abp;
using Volo.Abp.Authorization;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.ObjectMapping;

namespace Jalrinix.Schedule.ScheduleCycles
{
    [RemoteService(IsEnabled = true)]
    public class ScheduleCycleAppService : ScheduleAppBaseService, IScheduleCycleAppService
    {
        private readonly IScheduleCycleRepository _scheduleCycleRepository;

        public ScheduleCycleAppService(IScheduleCycleRepository scheduleCycleRepository)
        {
            _scheduleCycleRepository = scheduleCycleRepository;
        }

        public virtual async Task<PagedResultDto<ScheduleCycleDto>> GetListAsync(GetScheduleCyclesInput input)
        {
            // Count and page take the same filters, including the optional creation-time bounds.
            // TotalCount therefore describes the whole filtered set rather than just the returned
            // page.
            var totalCount = await _scheduleCycleRepository.GetCountAsync(input.FilterText,input.Cron, input.CreateTimeMin, input.CreateTimeMax, input.UserId, input.ScheduleId);
            var items = await _scheduleCycleRepository.GetListAsync(input.FilterText, input.Cron, input.CreateTimeMin, input.CreateTimeMax, input.UserId, input.ScheduleId, input.Sorting, input.MaxResultCount, input.SkipCount);

            return new PagedResultDto<ScheduleCycleDto>
            {
                TotalCount = totalCount,
                Items = ObjectMapper.Map<List<ScheduleCycle>, List<ScheduleCycleDto>>(items)
            };
        }

        public virtual async Task<ScheduleCycleDto> GetAsync(Guid id)
        {
            // An unknown id makes the repository's GetAsync throw instead of yielding null.
            return ObjectMapper.Map<ScheduleCycle, ScheduleCycleDto>(await _scheduleCycleRepository.GetAsync(id));
        }

        public virtual async Task DeleteAsync(Guid id)
        {
            await _scheduleCycleRepository.DeleteAsync(id);
        }

        public virtual async Task<ScheduleCycleDto> CreateAsync(ScheduleCycleCreateDto input)
        {
            var scheduleCycle = ObjectMapper.Map<ScheduleCycleCreateDto, ScheduleCycle>(input);

            // The tenant is taken from the ambient context, not from the DTO, and is null when no
            // tenant is active.
            scheduleCycle.TenantId = CurrentTenant.Id;

            scheduleCycle = await _scheduleCycleRepository.InsertAsync(scheduleCycle, autoSave: true);
            return ObjectMapper.Map<ScheduleCycle, ScheduleCycleDto>(scheduleCycle);
        }


        public virtual async Task<ScheduleCycleDto> UpdateAsync(Guid id, ScheduleCycleUpdateDto input)
        {
            var scheduleCycle = await _scheduleCycleRepository.GetAsync(id);
            // Loads the entity, then maps in place, so fields the update DTO doesn't carry keep
            // their stored values. An unknown id throws before any write.
            ObjectMapper.Map(input, scheduleCycle);
            scheduleCycle=await _scheduleCycleRepository.UpdateAsync(scheduleCycle);
            return ObjectMapper.Map<ScheduleCycle, ScheduleCycleDto>(scheduleCycle);
        }
    }
}
