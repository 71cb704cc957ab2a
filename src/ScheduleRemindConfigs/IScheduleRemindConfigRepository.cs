/*
 * Repository contract for reminder configs. It adds a filtered list and count, plus a per-schedule
 * lookup that takes a required schedule id and an optional user.
 */
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.Schedule.ScheduleRemindConfigs;

public interface IScheduleRemindConfigRepository : IRepository<ScheduleRemindConfig, Guid>
{
    /// <summary>
    /// Every filter defaults to null, and the int.MaxValue and zero paging defaults request an
    /// unpaged list.
    /// </summary>
    Task<List<ScheduleRemindConfig>> GetListAsync(
        string filterText = null,
        Guid? scheduleId = null,
        string remindRule = null,
        DateTime? createTimeMin = null,
        DateTime? createTimeMax = null,
        Guid? userId = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0);

    /// <summary>
    /// Repeats the list filters without sorting or paging, so the total for a paged listing comes
    /// from passing the same values.
    /// </summary>
    Task<long> GetCountAsync(
        string filterText = null,
        Guid? scheduleId = null,
        string remindRule = null,
        DateTime? createTimeMin = null,
        DateTime? createTimeMax = null,
        Guid? userId = null);

    /// <summary>
    /// Lists the configs of one schedule. Here the schedule id is required, unlike in GetListAsync,
    /// and userId is a nullable narrowing argument.
    /// </summary>
    Task<List<ScheduleRemindConfig>> GetListByScheduleAsync(Guid scheduleId, Guid? userId);
}
