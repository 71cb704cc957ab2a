/*
 * Runs every ten minutes, and during a window just after 12:30 it queues reminders for the next
 * day's pending schedules. For each schedule with an owner, it loads that owner's reminder
 * configurations and then the schedule's planning record. Each numeric RemindRule becomes a
 * reminder time that many minutes before the planned start. Each reminder time produces a reminder
 * record and a high-priority background job delayed until that moment, and the job reloads the
 * configuration and schedule before sending. Repositories and the job manager come from a scope
 * created for each run.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Jalrinix.Schedule.Permissions;
using Jalrinix.Schedule.ScheduleRemindConfigs;
using Jalrinix.Schedule.SchedulePlannings;
using Jalrinix.Schedule.Schedules;
using Jalrinix.Utility.Date;
using JetBrains.Annotations;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.BackgroundJobs;
using Volo.Abp.BackgroundWorkers;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Guids;
using Volo.Abp.Threading;
using Volo.Abp.Timing;
using Volo.Abp.Uow;

namespace Jalrinix.Schedule.ScheduleReminds
{
    /// <summary>
    /// 后台短信提醒工作者
    /// </summary>
    public class ScheduleRemindBackgroundWorker : AsyncPeriodicBackgroundWorkerBase
    {
        /// <summary>
        /// 时间管理器
        /// </summary>
        public IClock Clock { get; set; }

        /// <summary>
        /// GUID生成器
        /// </summary>
        public IGuidGenerator GuidGenerator { get; set; }

        /// <summary>
        /// 后台短信提醒任务worker
        /// </summary>
        /// <param name="timer"></param>
        /// <param name="serviceScopeFactory"></param>
        public ScheduleRemindBackgroundWorker(AbpAsyncTimer timer, IServiceScopeFactory serviceScopeFactory)
            : base(timer, serviceScopeFactory)
        {
            // Period is in milliseconds and equals the width of the time window tested in
            // DoWorkAsync.
            Timer.Period = 600000; //10分钟
        }

        /// <summary>
        /// 执行工作
        /// </summary>
        /// <param name="workerContext"></param>
        /// <returns></returns>
        [UnitOfWork]
        protected override async Task DoWorkAsync(PeriodicBackgroundWorkerContext workerContext)
        {
            // A fresh scope for each run gives every tick its own repository instances, disposed
            // when the method returns.
            using var scope = ServiceScopeFactory.CreateScope();

            var scheduleRemindRepository = scope.ServiceProvider.GetRequiredService<IScheduleRemindRepository>();
            var scheduleRemindConfigRepository = scope.ServiceProvider.GetRequiredService<IScheduleRemindConfigRepository>();
            var scheduleRepository = scope.ServiceProvider.GetRequiredService<IScheduleRepository>();
            var schedulePlanningRepository = scope.ServiceProvider.GetRequiredService<ISchedulePlanningRepository>();
            var backgroundJobManager = scope.ServiceProvider.GetRequiredService<IBackgroundJobManager>();

            var now = Clock.Now;

            // Minute > 30 and <= 40 admits 12:31:00 through 12:40:59. A tick at 12:30 or at 12:41
            // does nothing, and every run outside this window returns without work.
            if (now.Hour == 12 && now.Minute > 30 && now.Minute <= 40)
            {
                var tomorrow = now.AddDays(1);

                // The query runs from midnight of tomorrow up to tomorrow.ToEnd(). For example, a
                // run at 12:35 on day D selects the pending schedules of day D+1.
                var start = tomorrow.Date;
                var end = tomorrow.ToEnd();

                // 下一天所有的待发布日程
                var schedules= await scheduleRepository.GetListAsync(start: start, end: end, status: ScheduleStatus.Pending);

                foreach (var schedule in schedules)
                {
                    // Schedules without an owner are skipped, because configurations are looked up
                    // per user and the queued job needs a user to notify.
                    if (schedule.UserId != null)
                    {
                        var configs = await scheduleRemindConfigRepository.GetListByScheduleAsync(schedule.Id, schedule.UserId);

                        if (configs.Any())
                        {
                            // 只有在有提醒配置的情况下才获取计划信息
                            var planning = await schedulePlanningRepository.FindByScheduleAsync(schedule.Id);

                            if (planning != null)
                            {
                                // Without a planned start there is no time to count back from, so
                                // the schedule gets no reminders.
                                if (planning.PlanStartTime != null)
                                {
                                    foreach (var config in configs)
                                    {
                                        // RemindRule must parse as a whole number of minutes. An
                                        // empty or non-numeric rule skips only that configuration.
                                        if (config.RemindRule.IsNullOrEmpty()==false &&
                                            int.TryParse(config.RemindRule, out int minutes))
                                        {
                                            // For example, PlanStartTime 09:00 with RemindRule
                                            // "30" gives a reminder time of 08:30.
                                            var remindTime = planning.PlanStartTime.Value.AddMinutes(-minutes);

                                            // 生成提醒记录
                                            var remind = new ScheduleRemind(
                                                GuidGenerator.Create(),
                                                config.Id,
                                                remindTime,
                                                1, // 短信提醒
                                                schedule.UserId.Value,
                                                1, //待提醒状态
                                                1, //提醒结果
                                                schedule.TenantId);
                                            await scheduleRemindRepository.InsertAsync(remind);

                                            // The delay is the gap from now to the reminder time.
                                            // A run at 12:35 on day D with a reminder at 08:30 on
                                            // day D+1 gives 1195 minutes, so the job fires at the
                                            // reminder time.
                                            await backgroundJobManager.EnqueueAsync(
                                                new ScheduleRemindBackgroundJobArgs
                                                { UserId = schedule.UserId.Value, RemindConfigId = config.Id },
                                                priority: BackgroundJobPriority.High,
                                                delay: TimeSpan.FromMinutes(
                                                    (remindTime - now).TotalMinutes)
                                            );
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
            }
        }
    }

}
