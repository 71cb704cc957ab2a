/*
 * Repository contract for schedule templates. Listing and single fetch return
 * ScheduleTempWithNavigationProperties items rather than bare entities, while counting uses the
 * same filters.
 */
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.Schedule.ScheduleTemps;

public interface IScheduleTempRepository : IRepository<ScheduleTemp, Guid>
{
    /// <summary>
    /// Filters by name, description, user and a creation time range, each optional. The
    /// int.MaxValue and zero paging defaults request an unpaged list.
    /// </summary>
    Task<List<ScheduleTempWithNavigationProperties>> GetListWithNavigationPropertiesAsync(
        string filterText = null,
        string name = null,
        string description = null,
        Guid? userId = null,
        DateTime? createTimeMin = null,
        DateTime? createTimeMax = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0);

    /// <summary>
    /// Takes exactly the list filters without sorting or paging, so the total for a paged listing
    /// comes from repeating the filter arguments.
    /// </summary>
    Task<long> GetCountAsync(
        string filterText = null,
        string name = null,
        string description = null,
        Guid? userId = null,
        DateTime? createTimeMin = null,
        DateTime? createTimeMax = null);

    /// <summary>
    /// Fetches one template by id in the same ScheduleTempWithNavigationProperties form that the
    /// list returns.
    /// </summary>
    Task<ScheduleTempWithNavigationProperties> GetWithNavigationPropertiesAsync(Guid id);
}
