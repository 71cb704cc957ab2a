/*
 * Repository contract for reminders that adds filtered listing and counting to the generic
 * Guid-keyed repository.
 */
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.Schedule.ScheduleReminds;

public interface IScheduleRemindRepository : IRepository<ScheduleRemind, Guid>
{
    /// <summary>
    /// Every filter is optional. The time bounds and the three integer ranges are separate Min and
    /// Max arguments, and the int.MaxValue and zero paging defaults request an unpaged list.
    /// </summary>
    Task<List<ScheduleRemind>> GetListAsync(
        string filterText = null,
        Guid? remindConfigId = null,
        DateTime? remindTimeMin = null,
        DateTime? remindTimeMax = null,
        int? typeMin = null,
        int? typeMax = null,
        Guid? userId = null,
        int? statusMin = null,
        int? statusMax = null,
        int? resultMin = null,
        int? resultMax = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0);

    /// <summary>
    /// Takes the same eleven filters in the same order as GetListAsync, without sorting or paging,
    /// so a paged listing repeats them here for its total.
    /// </summary>
    Task<long> GetCountAsync(
        string filterText = null,
        Guid? remindConfigId = null,
        DateTime? remindTimeMin = null,
        DateTime? remindTimeMax = null,
        int? typeMin = null,
        int? typeMax = null,
        Guid? userId = null,
        int? statusMin = null,
        int? statusMax = null,
        int? resultMin = null,
        int? resultMax = null);
}
