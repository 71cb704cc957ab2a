/*
 * Repository contract for schedule plannings. It offers a filtered list, a matching count, and a
 * lookup of one planning by schedule id, on top of the generic Guid-keyed repository.
 */
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.Schedule.SchedulePlannings;

public interface ISchedulePlanningRepository : IRepository<SchedulePlanning, Guid>
{
    /// <summary>
    /// Ten optional filters: a schedule id and a Min and Max bound for each of the four planned and
    /// actual start and end times. Paging defaults to int.MaxValue results with zero skipped, which
    /// asks for everything.
    /// </summary>
    Task<List<SchedulePlanning>> GetListAsync(
        string filterText = null,
        Guid? scheduleId = null,
        DateTime? planStartTimeMin = null,
        DateTime? planStartTimeMax = null,
        DateTime? planEndTimeMin = null,
        DateTime? planEndTimeMax = null,
        DateTime? actualStartTimeMin = null,
        DateTime? actualStartTimeMax = null,
        DateTime? actualEndTimeMin = null,
        DateTime? actualEndTimeMax = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0);

    /// <summary>
    /// Takes exactly the list filters, in the same order, without sorting or paging, so a paged
    /// listing repeats its filter arguments here to get the total.
    /// </summary>
    Task<long> GetCountAsync(
        string filterText = null,
        Guid? scheduleId = null,
        DateTime? planStartTimeMin = null,
        DateTime? planStartTimeMax = null,
        DateTime? planEndTimeMin = null,
        DateTime? planEndTimeMax = null,
        DateTime? actualStartTimeMin = null,
        DateTime? actualStartTimeMax = null,
        DateTime? actualEndTimeMin = null,
        DateTime? actualEndTimeMax = null);

    /// <summary>
    /// Returns a single planning for the given schedule id rather than a list.
    /// </summary>
    Task<SchedulePlanning> FindByScheduleAsync(Guid scheduleId);
}
