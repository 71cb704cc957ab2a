/*
 * Repository contract for schedule labels that adds filtered listing and counting.
 */
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.Schedule.ScheduleLabels;

public interface IScheduleLabelRepository : IRepository<ScheduleLabel, Guid>
{
    /// <summary>
    /// Paging defaults of int.MaxValue and zero mean that an omitted page size returns an unpaged
    /// list.
    /// </summary>
    Task<List<ScheduleLabel>> GetListAsync(
        string filterText = null,
        Guid? scheduleId = null,
        string label = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0);

    /// <summary>
    /// Uses the list filters without paging so that the total matches the same query.
    /// </summary>
    Task<long> GetCountAsync(
        string filterText = null,
        Guid? scheduleId = null,
        string label = null);
}
