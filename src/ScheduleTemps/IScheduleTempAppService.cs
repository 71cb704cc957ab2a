/*
 * Application service contract for schedule templates that declares no members of its own.
 */
using Volo.Abp.Application.Services;

namespace Jalrinix.Schedule.ScheduleTemps;

public interface IScheduleTempAppService : IApplicationService
{
}
