/*
 * Application service contract for schedule plannings that declares no members of its own.
 */
using Volo.Abp.Application.Services;

namespace Jalrinix.Schedule.SchedulePlannings;

public interface ISchedulePlanningAppService : IApplicationService
{
}
