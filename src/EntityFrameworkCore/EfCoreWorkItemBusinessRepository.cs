/*
 * Lists and counts the business links of work items through one shared ApplyFilter, narrowing by
 * work item, business type text and business id.
 */
using System.Linq.Dynamic.Core;
using Jalrinix.Schedule.WorkItemBusinesses;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.Schedule.EntityFrameworkCore;

public class EfCoreWorkItemBusinessRepository : EfCoreRepository<ScheduleDbContext, WorkItemBusiness, Guid>, IWorkItemBusinessRepository
{
    public EfCoreWorkItemBusinessRepository(ScheduleDbContext dbContext) : base(dbContext)
    {
    }

    public virtual async Task<List<WorkItemBusiness>> GetListAsync(
        string filterText = null,
        Guid? workItemId = null,
        string businessType = null,
        Guid? businessId = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0)
    {
        var query = ApplyFilter(await GetQueryableAsync(), filterText, workItemId, businessType, businessId);
        // An unspecified sort falls back to Id, so pages come out in a fixed order between calls.
        return await query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? "Id" : sorting).PageBy(skipCount, maxResultCount).ToListAsync();
    }

    public virtual async Task<long> GetCountAsync(
        string filterText = null,
        Guid? workItemId = null,
        string businessType = null,
        Guid? businessId = null)
    {
        // Counts with the same filters as GetListAsync but without sorting or paging, giving the
        // total across all pages.
        return await ApplyFilter(await GetQueryableAsync(), filterText, workItemId, businessType, businessId).LongCountAsync();
    }

    protected virtual IQueryable<WorkItemBusiness> ApplyFilter(
        IQueryable<WorkItemBusiness> query,
        string filterText,
        Guid? workItemId,
        string businessType,
        Guid? businessId)
    {
        // The id filters are exact matches, while filterText and businessType are both substring
        // tests on BusinessType and combine with AND. Absent or whitespace-only arguments drop
        // their condition entirely.
        return query
            .WhereIf(!string.IsNullOrWhiteSpace(filterText), e => e.BusinessType.Contains(filterText))
            .WhereIf(workItemId.HasValue, e => e.WorkItemId == workItemId)
            .WhereIf(!string.IsNullOrWhiteSpace(businessType), e => e.BusinessType.Contains(businessType))
            .WhereIf(businessId.HasValue, e => e.BusinessId == businessId);
    }
}
