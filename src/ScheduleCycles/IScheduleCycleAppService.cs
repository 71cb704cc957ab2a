/*
 * Application service contract for schedule cycles that declares no members beyond
 * IApplicationService.
 */
using Volo.Abp.Application.Services;

namespace Jalrinix.Schedule.ScheduleCycles;

public interface IScheduleCycleAppService : IApplicationService
{
}
