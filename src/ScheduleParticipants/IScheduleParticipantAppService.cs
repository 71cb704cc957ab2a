/*
 * Application service contract that adds a collection of user ids as participants of one schedule.
 */
using Volo.Abp.Application.Services;

namespace Jalrinix.Schedule.ScheduleParticipants;

public interface IScheduleParticipantAppService : IApplicationService
{
    Task AddScheduleParticipantListAsync(Guid scheduleId, ICollection<Guid> userIds);
}
