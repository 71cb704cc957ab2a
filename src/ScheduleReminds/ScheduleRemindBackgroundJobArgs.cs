using System;
using Volo.Abp.BackgroundJobs;

namespace Jalrinix.Schedule.ScheduleReminds
{
    /// <summary>
    /// 参数类
    /// </summary>
    public class ScheduleRemindBackgroundJobArgs
    {
        /// <summary>
        /// 用户Id
        /// </summary>
        public Guid UserId { get; set; }

        /// <summary>
        /// 提醒配置Id
        /// </summary>
        public Guid RemindConfigId { get; set; }
    }

}
