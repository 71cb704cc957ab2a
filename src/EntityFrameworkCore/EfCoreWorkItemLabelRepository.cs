/*
 * Lists and counts the labels of work items by work item and label text, using one ApplyFilter for
 * both, so the count reflects the same rows the list pages over.
 */
using System.Linq.Dynamic.Core;
using Jalrinix.Schedule.WorkItemLabels;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.Schedule.EntityFrameworkCore;

public class EfCoreWorkItemLabelRepository : EfCoreRepository<ScheduleDbContext, WorkItemLabel, Guid>, IWorkItemLabelRepository
{
    public EfCoreWorkItemLabelRepository(ScheduleDbContext dbContext) : base(dbContext)
    {
    }

    public virtual async Task<List<WorkItemLabel>> GetListAsync(
        string filterText = null,
        Guid? workItemId = null,
        string label = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0)
    {
        var query = ApplyFilter(await GetQueryableAsync(), filterText, workItemId, label);
        // Falls back to sorting by Id when no sort string is given, which keeps page boundaries
        // stable.
        return await query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? "Id" : sorting).PageBy(skipCount, maxResultCount).ToListAsync();
    }

    public virtual async Task<long> GetCountAsync(
        string filterText = null,
        Guid? workItemId = null,
        string label = null)
    {
        return await ApplyFilter(await GetQueryableAsync(), filterText, workItemId, label).LongCountAsync();
    }

    protected virtual IQueryable<WorkItemLabel> ApplyFilter(
        IQueryable<WorkItemLabel> query,
        string filterText,
        Guid? workItemId,
        string label)
    {
        // filterText and label are both substring tests on Label. Supplying both keeps only labels
        // that contain each, so "ur" and "gent" together keep "urgent".
        return query
            .WhereIf(!string.IsNullOrWhiteSpace(filterText), e => e.Label.Contains(filterText))
            .WhereIf(workItemId.HasValue, e => e.WorkItemId == workItemId)
            .WhereIf(!string.IsNullOrWhiteSpace(label), e => e.Label.Contains(label));
    }
}
