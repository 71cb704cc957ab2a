/*
 * Application service contract for template business links, with paged listing, fetch by id,
 * deletion, creation and update.
 */
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Jalrinix.Schedule.ScheduleTemps;

public interface IScheduleBusinessTempAppService : IApplicationService
{
    /// <summary>
    /// Returns one page of links together with their total, in a PagedResultDto.
    /// </summary>
    Task<PagedResultDto<ScheduleBusinessTempDto>> GetListAsync(GetScheduleBusinessTempsInput input);

    Task<ScheduleBusinessTempDto> GetAsync(Guid id);

    Task DeleteAsync(Guid id);

    Task<ScheduleBusinessTempDto> CreateAsync(ScheduleBusinessTempCreateDto input);

    /// <summary>
    /// Takes the id separately because the update input carries no Id.
    /// </summary>
    Task<ScheduleBusinessTempDto> UpdateAsync(Guid id, ScheduleBusinessTempUpdateDto input);
}
