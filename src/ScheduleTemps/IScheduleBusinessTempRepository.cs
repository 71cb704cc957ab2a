/*
 * Repository contract for template business links that adds filtered listing and counting.
 */
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.Schedule.ScheduleTemps;

public interface IScheduleBusinessTempRepository : IRepository<ScheduleBusinessTemp, Guid>
{
    /// <summary>
    /// All filters are optional, and the int.MaxValue and zero paging defaults request an unpaged
    /// list.
    /// </summary>
    Task<List<ScheduleBusinessTemp>> GetListAsync(
        string filterText = null,
        Guid? scheduleTempId = null,
        string businessType = null,
        Guid? businessId = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0);

    /// <summary>
    /// Repeats the list filters without sorting or paging, so a paged listing gets its total by
    /// passing the same values.
    /// </summary>
    Task<long> GetCountAsync(
        string filterText = null,
        Guid? scheduleTempId = null,
        string businessType = null,
        Guid? businessId = null);
}
