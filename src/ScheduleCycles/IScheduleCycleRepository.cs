/*
 * Repository contract for schedule cycles that adds filtered listing and counting to the generic
 * Guid-keyed repository.
 */
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.Schedule.ScheduleCycles;

public interface IScheduleCycleRepository : IRepository<ScheduleCycle, Guid>
{
    /// <summary>
    /// Every filter defaults to null, and paging defaults to int.MaxValue results with zero
    /// skipped, so a caller that omits them asks for an unpaged list.
    /// </summary>
    Task<List<ScheduleCycle>> GetListAsync(
        string filterText = null,
        string cron = null,
        DateTime? createTimeMin = null,
        DateTime? createTimeMax = null,
        Guid? userId = null,
        Guid? scheduleId = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0);

    /// <summary>
    /// Takes the same filters as GetListAsync without sorting or paging, so a paged listing gets
    /// its total by passing the same filter values here.
    /// </summary>
    Task<long> GetCountAsync(
        string filterText = null,
        string cron = null,
        DateTime? createTimeMin = null,
        DateTime? createTimeMax = null,
        Guid? userId = null,
        Guid? scheduleId = null);
}
