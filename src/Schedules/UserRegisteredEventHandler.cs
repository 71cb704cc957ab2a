/*
 * Handles distributed user-updated events by handing over data that was recorded against a device
 * value before it had a user. Inside the event's tenant, it reloads the user and reads an "imei"
 * extra property. It then reassigns the pending schedules and the work items found for that value
 * to the user, along with the reminder configurations of those schedules. Handling the same user
 * again writes the same user id, so data already reassigned stays unchanged. Any exception is
 * logged and swallowed.
 */
using Jalrinix.AbpExtensions.Users;
using Jalrinix.Schedule.ScheduleRemindConfigs;
using Jalrinix.Schedule.WorkItems;
using DataPipeline.Application.Contracts.Users;
using JetBrains.Annotations;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;
using Volo.Abp.Data;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities.Events.Distributed;
using Volo.Abp.EventBus.Distributed;
using Volo.Abp.MultiTenancy;
using Volo.Abp.Uow;
using Volo.Abp.Users;

namespace Jalrinix.Schedule.Schedules;

/// <summary>
/// 用户注册事件处理程序
/// </summary>
public class UserRegisteredEventHandler : IDistributedEventHandler<EntityUpdatedEto<UserEto>>,ITransientDependency
{
    private readonly IScheduleRepository _scheduleRepository;
    private readonly IWorkItemRepository _workItemRepository;
    private readonly IScheduleRemindConfigRepository _scheduleRemindConfigRepository;
    private readonly ILogger<UserRegisteredEventHandler> _logger;
    private readonly IJalrizoUserLookupService _jalrizoUserLookupService;
    private readonly IHdUserAppService _hdUserAppService;

    public ICurrentTenant CurrentTenant { get; set; }

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="scheduleRepository"></param>
    /// <param name="workItemRepository"></param>
    /// <param name="scheduleRemindConfigRepository"></param>
    /// <param name="logger"></param>
    /// <param name="jalrizoUserLookupService"></param>
    public UserRegisteredEventHandler(IScheduleRepository scheduleRepository, IWorkItemRepository workItemRepository,
      IScheduleRemindConfigRepository scheduleRemindConfigRepository, ILogger<UserRegisteredEventHandler> logger,
      IJalrizoUserLookupService jalrizoUserLookupService, IHdUserAppService hdUserAppService)
    {
        _scheduleRepository = scheduleRepository;
        _workItemRepository = workItemRepository;
        _scheduleRemindConfigRepository = scheduleRemindConfigRepository;
        _jalrizoUserLookupService = jalrizoUserLookupService;
        _hdUserAppService = hdUserAppService;
        _logger = logger;
    }

    /// <summary>
    /// 处理事件
    /// </summary>
    /// <param name="eventData"></param>
    /// <returns></returns>
    [UnitOfWork]
    public async Task HandleEventAsync(EntityUpdatedEto<UserEto> eventData)
    {
        try
        {
            // Switching to the event's tenant makes the lookups and updates below run against that
            // tenant's data. The previous tenant is restored when the using block ends.
            using (CurrentTenant.Change(eventData.Entity.TenantId))
            {
                var userId = eventData.Entity.Id;
                var user = await _hdUserAppService.GetAsync(userId);
                
                // A missing user ends handling quietly without reassigning anything.
                if (user == null)
                {
                    return;
                }

                var imei = user.GetProperty<string>("imei");
                _logger.LogDebug("用户" + userId + "注册时，获取到机器码为:" + imei);
                // A user without the device property has nothing to take over, so nothing is
                // changed.
                if (imei.IsNullOrEmpty())
                {
                    return;
                }

                // Only pending schedules move to the user, and schedules in other states keep
                // their current owner.
                var schedules = await _scheduleRepository.GetListAsync(imei: imei, status: ScheduleStatus.Pending);
                _logger.LogDebug("需要更新的日程数据有:" + schedules.Count + "条");

                foreach (var schedule in schedules)
                {
                    schedule.UserId = userId;
                    await _scheduleRepository.UpdateAsync(schedule);

                    // Every configuration of the schedule moves, whatever user it held before.
                    // This matters because the reminder worker looks configurations up by schedule
                    // and user together.
                    var scheduleRemindConfigs = await _scheduleRemindConfigRepository.GetListAsync(scheduleId: schedule.Id);

                    foreach (var scheduleRemindConfig in scheduleRemindConfigs)
                    {
                        scheduleRemindConfig.UserId = userId;
                        await _scheduleRemindConfigRepository.UpdateAsync(scheduleRemindConfig);
                    }
                }

                // Work items are matched by the device value alone, with no status filter, unlike
                // schedules.
                var workItems = await _workItemRepository.GetListAsync(imei: imei);

                _logger.LogDebug("需要更新的事项数据有:" + workItems.Count + "条");
                foreach (var workItem in workItems)
                {
                    workItem.UserId = userId;
                    await _workItemRepository.UpdateAsync(workItem);
                }
            }
        }
        catch (Exception e)
        {
            // The exception does not propagate out of the handler, so a failure part-way through
            // shows up only in the log.
            _logger.LogException(e);
        }
    }
}
