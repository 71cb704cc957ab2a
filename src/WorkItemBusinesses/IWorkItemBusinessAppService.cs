/*
 * Declares no operations of its own beyond ABP's IApplicationService marker.
 */
using Volo.Abp.Application.Services;

namespace Jalrinix.Schedule.WorkItemBusinesses;

public interface IWorkItemBusinessAppService : IApplicationService
{
}
