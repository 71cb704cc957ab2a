/*
 * Declares one operation taking a work item id and a collection of label strings.
 */
using Volo.Abp.Application.Services;

namespace Jalrinix.Schedule.WorkItemLabels;

public interface IWorkItemLabelAppService : IApplicationService
{
    Task AddWorkItemLabelListAsync(Guid workItemId, ICollection<string> labels);
}
