/*
 * Declares one operation taking a work item id and a collection of file id strings.
 */
using Volo.Abp.Application.Services;

namespace Jalrinix.Schedule.WorkItemFiles;

public interface IWorkItemFileAppService : IApplicationService
{
    Task AddWorkItemFileListAsync(Guid workItemId, ICollection<string> fileIds);
}
