/*
 * Lists and counts files attached to work items, narrowed by work item and file token; list and
 * count share one filter so totals match the pages.
 */
using System.Linq.Dynamic.Core;
using Jalrinix.Schedule.WorkItemFiles;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.Schedule.EntityFrameworkCore;

public class EfCoreWorkItemFileRepository : EfCoreRepository<ScheduleDbContext, WorkItemFile, Guid>, IWorkItemFileRepository
{
    public EfCoreWorkItemFileRepository(ScheduleDbContext dbContext) : base(dbContext)
    {
    }

    public virtual async Task<List<WorkItemFile>> GetListAsync(
        string filterText = null,
        Guid? workItemId = null,
        Guid? fileToken = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0)
    {
        var query = ApplyFilter(await GetQueryableAsync(), filterText, workItemId, fileToken);
        // Order defaults to Id. The default maxResultCount of int.MaxValue with skipCount 0
        // returns all matches in one page.
        return await query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? "Id" : sorting).PageBy(skipCount, maxResultCount).ToListAsync();
    }

    public virtual async Task<long> GetCountAsync(
        string filterText = null,
        Guid? workItemId = null,
        Guid? fileToken = null)
    {
        return await ApplyFilter(await GetQueryableAsync(), filterText, workItemId, fileToken).LongCountAsync();
    }

    protected virtual IQueryable<WorkItemFile> ApplyFilter(
        IQueryable<WorkItemFile> query,
        string filterText,
        Guid? workItemId,
        Guid? fileToken)
    {
        // Filters match exactly on WorkItemId and FileToken and apply only when those values are
        // given; with neither given every file is returned.
        return query
            .WhereIf(workItemId.HasValue, e => e.WorkItemId == workItemId)
            .WhereIf(fileToken.HasValue, e => e.FileToken == fileToken);
    }
}
