/*
 * Extends ABP's generic repository for ScheduleEntity with extra queries. Two list-and-count pairs
 * each share their optional filters, all null by default, and each list adds sorting,
 * maxResultCount (default int.MaxValue) and skipCount (default 0), so a page and its total are
 * fetched with one set of filter arguments. The plain pair filters on status, while the navigation
 * pair drops status and filters on a plan start time range instead.
 */
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.Schedule.Schedules;

public interface IScheduleRepository : IRepository<ScheduleEntity, Guid>
{
    Task<List<ScheduleEntity>> GetListAsync(
        string filterText = null,
        string name = null,
        string description = null,
        Guid? userId = null,
        string imei = null,
        DateTime? createTimeMin = null,
        DateTime? createTimeMax = null,
        ScheduleStatus? status = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0);

    Task<long> GetCountAsync(
        string filterText = null,
        string name = null,
        string description = null,
        Guid? userId = null,
        string imei = null,
        DateTime? createTimeMin = null,
        DateTime? createTimeMax = null,
        ScheduleStatus? status = null);

    /// <summary>
    /// Overload whose window bounds and status are all required, with no sorting or paging
    /// arguments.
    /// </summary>
    Task<List<ScheduleEntity>> GetListAsync(DateTime start, DateTime end, ScheduleStatus status);

    /// <summary>
    /// Returns a list although it takes a single id; each element pairs a schedule with single
    /// related records.
    /// </summary>
    Task<List<ScheduleWithNavigationProperties>> GetWithNavigationPropertiesAsync(Guid id);

    Task<List<ScheduleWithNavigationProperties>> GetListWithNavigationPropertiesAsync(
        string filterText = null,
        string name = null,
        string description = null,
        Guid? userId = null,
        string imei = null,
        DateTime? createTimeMin = null,
        DateTime? createTimeMax = null,
        DateTime? planStartTimeMin = null,
        DateTime? planStartTimeMax = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0);

    Task<long> GetCountWithNavigationPropertiesAsync(
        string filterText = null,
        string name = null,
        string description = null,
        Guid? userId = null,
        string imei = null,
        DateTime? createTimeMin = null,
        DateTime? createTimeMax = null,
        DateTime? planStartTimeMin = null,
        DateTime? planStartTimeMax = null);
}
