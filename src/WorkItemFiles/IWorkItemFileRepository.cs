/*
 * List and count queries over WorkItemFile sharing optional text, work item and file token
 * filters; only the list takes sorting, maxResultCount (default int.MaxValue) and skipCount
 * (default 0).
 */
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.Schedule.WorkItemFiles;

public interface IWorkItemFileRepository : IRepository<WorkItemFile, Guid>
{
    Task<List<WorkItemFile>> GetListAsync(
        string filterText = null,
        Guid? workItemId = null,
        Guid? fileToken = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0);

    Task<long> GetCountAsync(
        string filterText = null,
        Guid? workItemId = null,
        Guid? fileToken = null);
}
