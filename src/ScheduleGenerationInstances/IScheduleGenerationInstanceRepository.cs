/*
 * Repository contract for generation instances that adds filtered listing and counting to the
 * generic repository.
 */
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.Schedule.ScheduleGenerationInstances;

public interface IScheduleGenerationInstanceRepository : IRepository<ScheduleGenerationInstance, Guid>
{
    /// <summary>
    /// Both ids and both time bounds are optional. The int.MaxValue and zero paging defaults
    /// request everything unless the caller passes a page size and an offset.
    /// </summary>
    Task<List<ScheduleGenerationInstance>> GetListAsync(
        string filterText = null,
        Guid? scheduleId = null,
        Guid? scheduleCycleId = null,
        DateTime? createTimeMin = null,
        DateTime? createTimeMax = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0);

    /// <summary>
    /// Accepts the same filters as GetListAsync but no sorting or paging, so the caller repeats the
    /// filter values to get the total for a paged listing.
    /// </summary>
    Task<long> GetCountAsync(
        string filterText = null,
        Guid? scheduleId = null,
        Guid? scheduleCycleId = null,
        DateTime? createTimeMin = null,
        DateTime? createTimeMax = null);
}
