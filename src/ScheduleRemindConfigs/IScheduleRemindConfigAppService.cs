/*
 * Application service contract for reminder configs that declares no members of its own.
 */
using Volo.Abp.Application.Services;

namespace Jalrinix.Schedule.ScheduleRemindConfigs;

public interface IScheduleRemindConfigAppService : IApplicationService
{
}
