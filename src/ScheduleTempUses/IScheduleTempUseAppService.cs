/*
 * Application service contract for template uses, with paged listing, fetch by id, deletion,
 * creation and update.
 */
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Jalrinix.Schedule.ScheduleTempUses;

public interface IScheduleTempUseAppService : IApplicationService
{
    /// <summary>
    /// Returns one page together with its total, in a PagedResultDto built from the input's filter
    /// and paging fields.
    /// </summary>
    Task<PagedResultDto<ScheduleTempUseDto>> GetListAsync(GetScheduleTempUsesInput input);

    Task<ScheduleTempUseDto> GetAsync(Guid id);

    Task DeleteAsync(Guid id);

    Task<ScheduleTempUseDto> CreateAsync(ScheduleTempUseCreateDto input);

    /// <summary>
    /// Takes the id separately because the update input has no Id field.
    /// </summary>
    Task<ScheduleTempUseDto> UpdateAsync(Guid id, ScheduleTempUseUpdateDto input);
}
