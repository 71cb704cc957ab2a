/*
 * Repository contract for work item templates that adds filtered listing and counting.
 */
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.Schedule.ScheduleTemps;

public interface IWorkItemTempRepository : IRepository<WorkItemTemp, Guid>
{
    /// <summary>
    /// Six optional filters by name, description, template, business type and id. The int.MaxValue
    /// and zero paging defaults request an unpaged list.
    /// </summary>
    Task<List<WorkItemTemp>> GetListAsync(
        string filterText = null,
        string name = null,
        string description = null,
        Guid? scheduleTempId = null,
        string businessType = null,
        Guid? businessId = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0);

    /// <summary>
    /// Mirrors the list filters without sorting or paging, so the total matches the same query.
    /// </summary>
    Task<long> GetCountAsync(
        string filterText = null,
        string name = null,
        string description = null,
        Guid? scheduleTempId = null,
        string businessType = null,
        Guid? businessId = null);
}
