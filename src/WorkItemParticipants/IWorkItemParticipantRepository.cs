/*
 * List and count queries over WorkItemParticipant sharing optional text, work item and user
 * filters; only the list adds sorting, maxResultCount defaulting to int.MaxValue and skipCount
 * defaulting to 0.
 */
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.Schedule.WorkItemParticipants;

public interface IWorkItemParticipantRepository : IRepository<WorkItemParticipant, Guid>
{
    Task<List<WorkItemParticipant>> GetListAsync(
        string filterText = null,
        Guid? workItemId = null,
        Guid? userId = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0);

    Task<long> GetCountAsync(
        string filterText = null,
        Guid? workItemId = null,
        Guid? userId = null);
}
