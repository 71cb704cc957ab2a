/*
 * Application service for generation instance records, each tied to a schedule and a schedule
 * cycle and carrying a creation time. It offers a paged list filtered by text, schedule, cycle and
 * a creation-time range, plus get, create, update and delete by id. Every call goes straight to
 * the repository, and ObjectMapper turns entities into DTOs and DTOs into new or existing
 * entities. Create fills in the current tenant, and there is no batch-attach method in this
 * service.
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

namespace Jalrinix.Schedule.ScheduleGenerationInstances
{
    [RemoteService(IsEnabled = true)]
    public class ScheduleGenerationInstanceAppService : ScheduleAppBaseService, IScheduleGenerationInstanceAppService
    {
        private readonly IScheduleGenerationInstanceRepository _scheduleGenerationInstanceRepository;

        public ScheduleGenerationInstanceAppService(IScheduleGenerationInstanceRepository scheduleGenerationInstanceRepository)
        {
            _scheduleGenerationInstanceRepository = scheduleGenerationInstanceRepository;
        }

        public virtual async Task<PagedResultDto<ScheduleGenerationInstanceDto>> GetListAsync(GetScheduleGenerationInstancesInput input)
        {
            // Both calls receive the same five filters. For example, with 25 matches, SkipCount 20
            // and MaxResultCount 10, TotalCount would report 25 while Items would carry the last
            // 5, provided the repository applies skip and take in that way.
            var totalCount = await _scheduleGenerationInstanceRepository.GetCountAsync(input.FilterText, input.ScheduleId, input.ScheduleCycleId, input.CreateTimeMin, input.CreateTimeMax);
            var items = await _scheduleGenerationInstanceRepository.GetListAsync(input.FilterText, input.ScheduleId, input.ScheduleCycleId, input.CreateTimeMin, input.CreateTimeMax, input.Sorting, input.MaxResultCount, input.SkipCount);

            return new PagedResultDto<ScheduleGenerationInstanceDto>
            {
                TotalCount = totalCount,
                Items = ObjectMapper.Map<List<ScheduleGenerationInstance>, List<ScheduleGenerationInstanceDto>>(items)
            };
        }

        public virtual async Task<ScheduleGenerationInstanceDto> GetAsync(Guid id)
        {
            // The repository throws an entity-not-found exception for an unknown id, so this never
            // returns a DTO built from null.
            return ObjectMapper.Map<ScheduleGenerationInstance, ScheduleGenerationInstanceDto>(await _scheduleGenerationInstanceRepository.GetAsync(id));
        }

        public virtual async Task DeleteAsync(Guid id)
        {
            await _scheduleGenerationInstanceRepository.DeleteAsync(id);
        }

        public virtual async Task<ScheduleGenerationInstanceDto> CreateAsync(ScheduleGenerationInstanceCreateDto input)
        {
            var scheduleGenerationInstance = ObjectMapper.Map<ScheduleGenerationInstanceCreateDto, ScheduleGenerationInstance>(input);

            // The tenant is set from the ambient context rather than the input, and it is null
            // when no tenant is active.
            scheduleGenerationInstance.TenantId = CurrentTenant.Id;

            // autoSave writes the insert immediately rather than at the end of the unit of work.
            scheduleGenerationInstance = await _scheduleGenerationInstanceRepository.InsertAsync(scheduleGenerationInstance, autoSave: true);
            return ObjectMapper.Map<ScheduleGenerationInstance, ScheduleGenerationInstanceDto>(scheduleGenerationInstance);
        }


        public virtual async Task<ScheduleGenerationInstanceDto> UpdateAsync(Guid id, ScheduleGenerationInstanceUpdateDto input)
        {
            var scheduleGenerationInstance = await _scheduleGenerationInstanceRepository.GetAsync(id);
            // Maps onto the tracked entity in place. Properties the update DTO lacks are left as
            // stored, and a missing id has already thrown.
            ObjectMapper.Map(input, scheduleGenerationInstance);
            scheduleGenerationInstance=await _scheduleGenerationInstanceRepository.UpdateAsync(scheduleGenerationInstance);
            return ObjectMapper.Map<ScheduleGenerationInstance, ScheduleGenerationInstanceDto>(scheduleGenerationInstance);
        }
    }
}
