/*
 * Exposes create, read, update and delete operations for reminder records, the same rows the
 * periodic reminder worker inserts when it queues a notification. Listing combines a filtered
 * count with one page of entities mapped to DTOs, and the type, status and result filters come in
 * min/max pairs. None of the methods carries its own [Authorize] attribute.
 */
using Jalrinix.Schedule.Permissions;
using System;
using System.Threading.Tasks;
using Jalrinix.Utility.Date;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Jalrinix.Schedule.Schedules;

namespace Jalrinix.Schedule.ScheduleReminds
{
    /// <summary>
    /// 提醒记录服务
    /// </summary>
    [RemoteService(true)]
    public class ScheduleRemindAppService :ScheduleAppBaseService, IScheduleRemindAppService
    {
        private readonly IScheduleRemindRepository _scheduleRemindRepository;

        public ScheduleRemindAppService(IScheduleRemindRepository scheduleRemindRepository)
        {
            _scheduleRemindRepository = scheduleRemindRepository;
        }

        public virtual async Task<PagedResultDto<ScheduleRemindDto>> GetListAsync(GetScheduleRemindsInput input)
        {
            // The same filter set feeds both queries, so TotalCount and Items describe the same
            // set. Only the second call applies sorting and paging.
            var totalCount = await _scheduleRemindRepository.GetCountAsync(input.FilterText, input.RemindConfigId, input.RemindTimeMin, input.RemindTimeMax, input.TypeMin, input.TypeMax, input.UserId, input.StatusMin, input.StatusMax, input.ResultMin, input.ResultMax);
            var items = await _scheduleRemindRepository.GetListAsync(input.FilterText,input.RemindConfigId ,input.RemindTimeMin, input.RemindTimeMax, input.TypeMin, input.TypeMax, input.UserId, input.StatusMin, input.StatusMax, input.ResultMin, input.ResultMax, input.Sorting, input.MaxResultCount, input.SkipCount);

            return new PagedResultDto<ScheduleRemindDto>
            {
                TotalCount = totalCount,
                Items = ObjectMapper.Map<System.Collections.Generic.List<ScheduleRemind>, System.Collections.Generic.List<ScheduleRemindDto>>(items)
            };
        }

        public virtual async Task<ScheduleRemindDto> GetAsync(Guid id)
        {
            return ObjectMapper.Map<ScheduleRemind, ScheduleRemindDto>(await _scheduleRemindRepository.GetAsync(id));
        }

      

        public virtual async Task DeleteAsync(Guid id)
        {
            await _scheduleRemindRepository.DeleteAsync(id);
        }

       
        public virtual async Task<ScheduleRemindDto> CreateAsync(ScheduleRemindCreateDto input)
        {
            var scheduleRemind = ObjectMapper.Map<ScheduleRemindCreateDto, ScheduleRemind>(input);
            // The tenant comes from the caller's context, not from the input DTO.
            scheduleRemind.TenantId = CurrentTenant.Id;
            // Type is set after mapping, so any type value in the input is discarded.
            scheduleRemind.Type = 1; // 短信提醒
            // autoSave flushes the insert, so the returned DTO reflects the saved entity.
            scheduleRemind = await _scheduleRemindRepository.InsertAsync(scheduleRemind, autoSave: true);
            return ObjectMapper.Map<ScheduleRemind, ScheduleRemindDto>(scheduleRemind);
        }

        public virtual async Task<ScheduleRemindDto> UpdateAsync(Guid id, ScheduleRemindUpdateDto input)
        {
                var scheduleRemind = await _scheduleRemindRepository.GetAsync(id);
                // Mapping onto the loaded entity leaves properties absent from the update DTO
                // unchanged.
                ObjectMapper.Map(input,scheduleRemind);
                scheduleRemind = await _scheduleRemindRepository.UpdateAsync(scheduleRemind);
                return ObjectMapper.Map<ScheduleRemind, ScheduleRemindDto>(scheduleRemind);
        }
    }
}
