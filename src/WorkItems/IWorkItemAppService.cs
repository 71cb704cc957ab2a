/*
 * Declares one create operation that takes a WorkItemCreateDto and returns a WorkItemDto.
 */
using Volo.Abp.Application.Services;

namespace Jalrinix.Schedule.WorkItems;

public interface IWorkItemAppService : IApplicationService
{
    Task<WorkItemDto> CreateAsync(WorkItemCreateDto input);
}
