/*
 * Repository contract for schedule files that adds filtered listing and counting.
 */
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.Schedule.ScheduleFiles;

public interface IScheduleFileRepository : IRepository<ScheduleFile, Guid>
{
    /// <summary>
    /// With no limit and no skip by default, omitting the paging arguments requests an unpaged
    /// list.
    /// </summary>
    Task<List<ScheduleFile>> GetListAsync(
        string filterText = null,
        Guid? scheduleId = null,
        Guid? fileToken = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0);

    /// <summary>
    /// Repeats the list filters without paging so that a paged result can report its total.
    /// </summary>
    Task<long> GetCountAsync(
        string filterText = null,
        Guid? scheduleId = null,
        Guid? fileToken = null);
}
