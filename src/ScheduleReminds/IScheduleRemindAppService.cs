/*
 * Application service contract for reminders that declares no members of its own.
 */
using Volo.Abp.Application.Services;

namespace Jalrinix.Schedule.ScheduleReminds;

public interface IScheduleRemindAppService : IApplicationService
{
}
