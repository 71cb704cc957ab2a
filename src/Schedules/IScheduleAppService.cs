/*
 * Marker interface: it declares no methods beyond ABP's IApplicationService.
 */
using Volo.Abp.Application.Services;

namespace Jalrinix.Schedule.Schedules;

public interface IScheduleAppService : IApplicationService
{
}
