/*
 * Manages per-user reminder configurations for schedules and ties every write to the signed-in
 * user. Create and update overwrite the incoming UserId with the caller's id before mapping, so
 * the client cannot pick the owner. Delete and update compare the stored UserId with the caller
 * and skip the work on a mismatch instead of raising an error. The bulk delete finds the caller's
 * matching configurations and sends each one back through DeleteAsync, which repeats the ownership
 * check for every id.
 */
using Jalrinix.Schedule.Permissions;
using System;
using System.Threading.Tasks;
using Jalrinix.Schedule.ScheduleRemindConfigs.Dto;
using Jalrinix.Utility.Date;
using Microsoft.AspNetCore.Authorization;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Users;

namespace Jalrinix.Schedule.ScheduleRemindConfigs
{
    /// <summary>
    /// 提醒配置服务接口
    /// </summary>
    [RemoteService(true)]
    public class ScheduleRemindConfigAppService :ScheduleAppBaseService, IScheduleRemindConfigAppService
    {
        private readonly IScheduleRemindConfigRepository _scheduleRemindConfigRepository;

        public ScheduleRemindConfigAppService(IScheduleRemindConfigRepository scheduleRemindConfigRepository)
        {
            _scheduleRemindConfigRepository = scheduleRemindConfigRepository;
        }

        public virtual async Task<PagedResultDto<ScheduleRemindConfigDto>> GetListAsync(GetScheduleRemindConfigsInput input)
        {
            // Count and page take the same filters, so TotalCount describes the whole filtered set
            // while Items holds one sorted page of it.
            var totalCount = await _scheduleRemindConfigRepository.GetCountAsync(input.FilterText, input.ScheduleId, input.RemindRule, input.CreateTimeMin, input.CreateTimeMax, input.UserId);
            var items = await _scheduleRemindConfigRepository.GetListAsync(input.FilterText,input.ScheduleId , input.RemindRule, input.CreateTimeMin, input.CreateTimeMax, input.UserId, input.Sorting, input.MaxResultCount, input.SkipCount);

            return new PagedResultDto<ScheduleRemindConfigDto>
            {
                TotalCount = totalCount,
                Items = ObjectMapper.Map<System.Collections.Generic.List<ScheduleRemindConfig>, System.Collections.Generic.List<ScheduleRemindConfigDto>>(items)
            };
        }

        public virtual async Task<ScheduleRemindConfigDto> GetAsync(Guid id)
        {
            return ObjectMapper.Map<ScheduleRemindConfig, ScheduleRemindConfigDto>(await _scheduleRemindConfigRepository.GetAsync(id));
        }

        [Authorize(SchedulePermissions.Schedules.Delete)]
        public virtual async Task DeleteAsync(Guid id)
        {
            // ABP's GetId throws when no user is signed in, so an anonymous call fails before any
            // repository lookup.
            var userId = CurrentUser.GetId();
            // FindAsync gives null for an unknown id, and the null-conditional makes that compare
            // unequal to the caller. A missing configuration and one owned by another user are
            // therefore both ignored without error.
            if ((await _scheduleRemindConfigRepository.FindAsync(id))?.UserId == userId)
            {
                await _scheduleRemindConfigRepository.DeleteAsync(id);
            }
        }

        /// <summary>
        /// 删除指定类型的提醒参数配置
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [Authorize(SchedulePermissions.Schedules.Delete)]
        public virtual async Task DeleteScheduleRemindConfigAsync(ScheduleRemindConfigDeleteDto input)
        {
            var userId = CurrentUser.GetId();

            // The caller's id replaces any UserId sent by the client, so the query below matches
            // only the caller's own configurations.
            input.UserId = userId;

            // At most 1000 matching configurations are removed per call, and any beyond that
            // remain for a later call.
            var configs = await _scheduleRemindConfigRepository.GetListAsync(scheduleId: input.ScheduleId,
                userId: input.UserId, remindRule: input.RemindRule, maxResultCount: 1000);

            foreach (var config in configs)
            {
                // Each deletion reloads the configuration to recheck ownership, which costs one
                // extra lookup per item.
                await DeleteAsync(config.Id);
            }
        }

        /// <summary>
        /// 创建
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        [Authorize(SchedulePermissions.Schedules.Create)]
        public virtual async Task<ScheduleRemindConfigDto> CreateAsync(ScheduleRemindConfigCreateDto input)
        {

            // Unlike GetId, Id is nullable and does not throw, so without a signed-in user the
            // configuration is stored with a null UserId.
            var userId = CurrentUser.Id;

            input.UserId = userId;

            var scheduleRemindConfig = ObjectMapper.Map<ScheduleRemindConfigCreateDto, ScheduleRemindConfig>(input);
            scheduleRemindConfig.TenantId = CurrentTenant.Id;
            scheduleRemindConfig = await _scheduleRemindConfigRepository.InsertAsync(scheduleRemindConfig, autoSave: true);
            return ObjectMapper.Map<ScheduleRemindConfig, ScheduleRemindConfigDto>(scheduleRemindConfig);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="id"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        [Authorize(SchedulePermissions.Schedules.Edit)]
        public virtual async Task<ScheduleRemindConfigDto> UpdateAsync(Guid id, ScheduleRemindConfigUpdateDto input)
        {

            var userId = CurrentUser.GetId();
            // Set before mapping, so the stored owner is still the caller after ObjectMapper
            // copies the input onto the entity.
            input.UserId = userId;

            var scheduleRemindConfig = await _scheduleRemindConfigRepository.GetAsync(id);
            // A configuration owned by someone else makes the method return null rather than
            // throw. An unknown id still throws from GetAsync on the line above.
            if (scheduleRemindConfig.UserId != userId)
            {
                return null;
            }

            ObjectMapper.Map(input,scheduleRemindConfig);
            scheduleRemindConfig = await _scheduleRemindConfigRepository.UpdateAsync(scheduleRemindConfig);
            return ObjectMapper.Map<ScheduleRemindConfig, ScheduleRemindConfigDto>(scheduleRemindConfig);
        }
    }
}
