/*
 * Delivers one schedule reminder when a delayed background job fires, using only the configuration
 * id and user id carried in its arguments. It reloads the reminder configuration and then its
 * schedule at run time. If either was removed after the job was queued, the run ends silently.
 * When both exist, it first sends a push message to the user over the realtime and SMS providers,
 * then a system notification with the same text. Failures while sending are logged and swallowed,
 * so the job itself completes.
 */
using System;
using System.Threading.Tasks;
using Jalrinix.NotificationManagement.Notifications;
using Jalrinix.Schedule.ScheduleRemindConfigs;
using Jalrinix.Schedule.Schedules;
using Jalrinix.Utility.Date;
using JetBrains.Annotations;
using Microsoft.Extensions.Logging;
using Volo.Abp;
using Volo.Abp.BackgroundJobs;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Uow;

namespace Jalrinix.Schedule.ScheduleReminds
{
    /// <summary>
    /// 后台短信提醒定时任务实现类
    /// </summary>
    public class ScheduleRemindBackgroundJob : AsyncBackgroundJob<ScheduleRemindBackgroundJobArgs>, ITransientDependency
    {
        private readonly IScheduleRemindConfigRepository _scheduleRemindConfigRepository;
        private readonly IScheduleRepository _scheduleRepository;
        private readonly INotificationAppService _notificationAppService;

        /// <summary>
        /// 日程短信提醒任务
        /// </summary>
        /// <param name="scheduleRemindConfigRepository">配置仓储</param>
        /// <param name="scheduleRepository">日程仓储</param>
        /// <param name="notificationAppService">推送消息服务</param>
        public ScheduleRemindBackgroundJob(IScheduleRemindConfigRepository scheduleRemindConfigRepository,
            IScheduleRepository scheduleRepository, INotificationAppService notificationAppService)
        {
            _scheduleRemindConfigRepository = scheduleRemindConfigRepository;
            _scheduleRepository = scheduleRepository;
            _notificationAppService = notificationAppService;
        }

        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="args">参数</param>
        /// <returns></returns>
        [UnitOfWork]
        public override async Task ExecuteAsync(ScheduleRemindBackgroundJobArgs args)
        {
            // FindAsync returns null instead of throwing, which lets a deleted configuration end
            // the job without an error.
            var config = await _scheduleRemindConfigRepository.FindAsync(args.RemindConfigId);

            // Delivery targets args.UserId, which was captured when the job was queued, even if
            // the configuration's owner changed afterwards.
            if (config != null)
            {
                // The schedule is found through the configuration's ScheduleId, not through the
                // job arguments.
                var schedule = await _scheduleRepository.FindAsync(config.ScheduleId);
                if (schedule != null)
                {
                    // Both sends sit in one try block, so if the push message throws, the system
                    // notification is skipped as well.
                    try
                    {
                        // 发送推送
                        await _notificationAppService.SendMessageAsync(new SendMessageDto
                        {
                            MessageType = ScheduleNotificationConsts.ScheduleMessageType,
                            EntityId = config.ScheduleId.ToString(),
                            Content = "日程【" + schedule.Name + "】即将开始",
                            NotificationType = NotificationType.System,
                            Severity = NotificationSeverity.Info,
                            NotificationPushProviderNames = new() {"Realtime", "Sms"},
                            ExtraProperties = new()
                            {
                                {"SignName", "示例"},
                                {"TemplateCode", "<SMS_TEMPLATE_CODE>"},
                                {"TemplateParam", Newtonsoft.Json.JsonConvert.SerializeObject(new
                                {
                                    name = schedule.Name,
                                })}
                            },
                            UserId = args.UserId
                        });

                        //发送系统消息
                        await _notificationAppService.SendSystemNotificationAsync(new CreateNotificationBodyDto
                        {
                            MessageType = ScheduleNotificationConsts.ScheduleMessageType,
                            EntityId = config.ScheduleId.ToString(),
                            Content = "日程【" + schedule.Name + "】即将开始",
                        });
                    }
                    catch (Exception e)
                    {
                        // The exception stops here, so the background job manager sees the run as
                        // completed rather than failed.
                        Logger.LogException(e);
                    }
                }
            }
        }
    }

}
