/*
 * Application service contract for work item templates, with paged listing, fetch by id, deletion,
 * creation and update.
 */
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Jalrinix.Schedule.ScheduleTemps;

public interface IWorkItemTempAppService : IApplicationService
{
    /// <summary>
    /// Returns one page of work item templates together with their total, in a PagedResultDto.
    /// </summary>
    Task<PagedResultDto<WorkItemTempDto>> GetListAsync(GetWorkItemTempsInput input);

    Task<WorkItemTempDto> GetAsync(Guid id);

    Task DeleteAsync(Guid id);

    Task<WorkItemTempDto> CreateAsync(WorkItemTempCreateDto input);

    /// <summary>
    /// Takes the id separately because the update input has no Id field.
    /// </summary>
    Task<WorkItemTempDto> UpdateAsync(Guid id, WorkItemTempUpdateDto input);
}
