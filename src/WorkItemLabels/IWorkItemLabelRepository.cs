/*
 * List and count queries over WorkItemLabel with the same optional text, work item and label
 * filters; only the list adds sorting, maxResultCount defaulting to int.MaxValue and skipCount
 * defaulting to 0.
 */
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.Schedule.WorkItemLabels;

public interface IWorkItemLabelRepository : IRepository<WorkItemLabel, Guid>
{
    Task<List<WorkItemLabel>> GetListAsync(
        string filterText = null,
        Guid? workItemId = null,
        string label = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0);

    Task<long> GetCountAsync(
        string filterText = null,
        Guid? workItemId = null,
        string label = null);
}
