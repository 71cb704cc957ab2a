/*
 * Repository contract for schedule participants that adds filtered listing and counting.
 */
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.Schedule.ScheduleParticipants;

public interface IScheduleParticipantRepository : IRepository<ScheduleParticipant, Guid>
{
    /// <summary>
    /// Both ids are optional, and the paging defaults of int.MaxValue and zero request an unpaged
    /// list.
    /// </summary>
    Task<List<ScheduleParticipant>> GetListAsync(
        string filterText = null,
        Guid? userId = null,
        Guid? scheduleId = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0);

    /// <summary>
    /// Repeats the list filters without paging so that the total comes from the same query.
    /// </summary>
    Task<long> GetCountAsync(
        string filterText = null,
        Guid? userId = null,
        Guid? scheduleId = null);
}
