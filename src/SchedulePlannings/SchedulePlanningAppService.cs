/*
 * Serves create, read, update and delete operations for schedule planning records. DTOs are
 * converted to entities through ObjectMapper, and storage goes to the planning repository. Listing
 * makes two repository calls with the same filters: one counts every match and the other fetches
 * the requested page, and the two results form a paged DTO. Creation stamps the caller's tenant
 * before the insert. Updates load the stored entity first, so mapping overwrites only the fields
 * the update DTO carries. Only the delete, create and update methods carry their own [Authorize]
 * attributes, and these use the schedule permissions.
 */
using Jalrinix.Schedule.Permissions;
using System;
using System.Threading.Tasks;
using Jalrinix.Schedule.Schedules;
using Jalrinix.Utility.Date;
using Microsoft.AspNetCore.Authorization;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.MultiTenancy;
using Volo.Abp.ObjectMapping;

namespace Jalrinix.Schedule.SchedulePlannings
{
    /// <summary>
    /// 计划信息服务接口
    /// </summary>
    [RemoteService(true)]
    public class SchedulePlanningAppService :ScheduleAppBaseService, ISchedulePlanningAppService
    {
        private readonly ISchedulePlanningRepository _schedulePlanningRepository;

        public SchedulePlanningAppService(ISchedulePlanningRepository schedulePlanningRepository)
        {
            _schedulePlanningRepository = schedulePlanningRepository;
        }

        public virtual async Task<PagedResultDto<SchedulePlanningDto>> GetListAsync(GetSchedulePlanningsInput input)
        {
            // TotalCount covers every record that matches the filters, not just the page. For
            // example, SkipCount 20 with MaxResultCount 10 returns records 21 to 30, while
            // TotalCount can be 57.
            var totalCount = await _schedulePlanningRepository.GetCountAsync(input.FilterText, input.ScheduleId, input.PlanStartTimeMin, input.PlanStartTimeMax, input.PlanEndTimeMin, input.PlanEndTimeMax, input.ActualStartTimeMin, input.ActualStartTimeMax, input.ActualEndTimeMin, input.ActualEndTimeMax);
            var items = await _schedulePlanningRepository.GetListAsync(input.FilterText,input.ScheduleId ,input.PlanStartTimeMin, input.PlanStartTimeMax, input.PlanEndTimeMin, input.PlanEndTimeMax, input.ActualStartTimeMin, input.ActualStartTimeMax, input.ActualEndTimeMin, input.ActualEndTimeMax, input.Sorting, input.MaxResultCount, input.SkipCount);

            return new PagedResultDto<SchedulePlanningDto>
            {
                TotalCount = totalCount,
                Items = ObjectMapper.Map<System.Collections.Generic.List<SchedulePlanning>, System.Collections.Generic.List<SchedulePlanningDto>>(items)
            };
        }

        public virtual async Task<SchedulePlanningDto> GetAsync(Guid id)
        {
            // ABP's repository GetAsync throws an entity-not-found exception for an unknown id, so
            // this method does not return null for a missing record.
            return ObjectMapper.Map<SchedulePlanning, SchedulePlanningDto>(await _schedulePlanningRepository.GetAsync(id));
        }

        [Authorize(SchedulePermissions.Schedules.Delete)]
        public virtual async Task DeleteAsync(Guid id)
        {
            await _schedulePlanningRepository.DeleteAsync(id);
        }

        [Authorize(SchedulePermissions.Schedules.Create)]
        public virtual async Task<SchedulePlanningDto> CreateAsync(SchedulePlanningCreateDto input)
        {
            var schedulePlanning = ObjectMapper.Map<SchedulePlanningCreateDto, SchedulePlanning>(input);
            // Set after mapping, so the stored row belongs to the caller's tenant whatever the
            // mapping produced. It is null when no tenant is active.
            schedulePlanning.TenantId = CurrentTenant.Id;
            // autoSave flushes the insert at once, so values filled in on save appear in the
            // returned DTO.
            schedulePlanning = await _schedulePlanningRepository.InsertAsync(schedulePlanning, autoSave: true);
            return ObjectMapper.Map<SchedulePlanning, SchedulePlanningDto>(schedulePlanning);
        }

        [Authorize(SchedulePermissions.Schedules.Edit)]
        public virtual async Task<SchedulePlanningDto> UpdateAsync(Guid id, SchedulePlanningUpdateDto input)
        {
            var schedulePlanning = await _schedulePlanningRepository.GetAsync(id);
            // Mapping into the loaded entity keeps every property the update DTO does not carry at
            // its stored value. An unknown id has already thrown from GetAsync.
            ObjectMapper.Map(input,schedulePlanning);
            schedulePlanning = await _schedulePlanningRepository.UpdateAsync(schedulePlanning);
            return ObjectMapper.Map<SchedulePlanning, SchedulePlanningDto>(schedulePlanning);
        }
    }
}
