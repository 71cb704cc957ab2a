/*
 * Repository contract for template uses that adds filtered listing and counting to the generic
 * repository.
 */
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.Schedule.ScheduleTempUses;

public interface IScheduleTempUseRepository : IRepository<ScheduleTempUse, Guid>
{
    /// <summary>
    /// All three ids are optional, and the int.MaxValue and zero paging defaults request an unpaged
    /// list.
    /// </summary>
    Task<List<ScheduleTempUse>> GetListAsync(
        string filterText = null,
        Guid? scheduleTempId = null,
        Guid? scheduleId = null,
        Guid? userId = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0);

    /// <summary>
    /// Mirrors the list filters without sorting or paging, so the total for a paged listing comes
    /// from repeating them.
    /// </summary>
    Task<long> GetCountAsync(
        string filterText = null,
        Guid? scheduleTempId = null,
        Guid? scheduleId = null,
        Guid? userId = null);
}
