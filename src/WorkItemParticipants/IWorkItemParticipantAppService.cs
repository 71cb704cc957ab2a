/*
 * Declares one operation taking a work item id and a collection of user id Guids.
 */
using Volo.Abp.Application.Services;

namespace Jalrinix.Schedule.WorkItemParticipants;

public interface IWorkItemParticipantAppService : IApplicationService
{
    Task AddWorkItemParticipantListAsync(Guid workItemId, ICollection<Guid> userIds);
}
