/*
 * Application service contract for generation instances that declares no members of its own.
 */
using Volo.Abp.Application.Services;

namespace Jalrinix.Schedule.ScheduleGenerationInstances;

public interface IScheduleGenerationInstanceAppService : IApplicationService
{
}
