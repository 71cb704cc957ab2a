/*
 * Declares the application service contract for schedule-business links: paged listing, single
 * get, create, update and delete, plus adding several links to one schedule in one call.
 */
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Jalrinix.Schedule.ScheduleBusinesses;

public interface IScheduleBusinessAppService : IApplicationService
{
    Task<PagedResultDto<ScheduleBusinessDto>> GetListAsync(GetScheduleBusinessesInput input);

    Task<ScheduleBusinessDto> GetAsync(Guid id);

    Task DeleteAsync(Guid id);

    Task<ScheduleBusinessDto> CreateAsync(ScheduleBusinessCreateDto input);

    Task<ScheduleBusinessDto> UpdateAsync(Guid id, ScheduleBusinessUpdateDto input);

    Task AddScheduleBusinessListAsync(Guid scheduleId, ICollection<BusinessCreateDto> businessTypes);
}
