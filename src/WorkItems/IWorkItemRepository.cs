/*
 * Extends ABP's repository for WorkItem with list and count queries sharing eleven optional
 * filters, all null by default. The list adds sorting, maxResultCount (default int.MaxValue) and
 * skipCount (default 0), so a page and its total use the same filter arguments.
 */
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.Schedule.WorkItems;

public interface IWorkItemRepository : IRepository<WorkItem, Guid>
{
    Task<List<WorkItem>> GetListAsync(
        string filterText = null,
        string name = null,
        string description = null,
        Guid? scheduleId = null,
        bool? isCompleted = null,
        DateTime? completedTimeMin = null,
        DateTime? completedTimeMax = null,
        Guid? userId = null,
        string imei = null,
        DateTime? createTimeMin = null,
        DateTime? createTimeMax = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0);

    Task<long> GetCountAsync(
        string filterText = null,
        string name = null,
        string description = null,
        Guid? scheduleId = null,
        bool? isCompleted = null,
        DateTime? completedTimeMin = null,
        DateTime? completedTimeMax = null,
        Guid? userId = null,
        string imei = null,
        DateTime? createTimeMin = null,
        DateTime? createTimeMax = null);

    /// <summary>
    /// Takes a non-nullable schedule id and returns WorkItemWithNavigationProperties entries, each
    /// holding single business, participant, file and label records rather than lists.
    /// </summary>
    Task<List<WorkItemWithNavigationProperties>> GetListWithNavigationPropertiesByScheduleIdAsync(Guid scheduleId);
}
