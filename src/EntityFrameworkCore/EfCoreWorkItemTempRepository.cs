/*
 * Lists and counts work-item templates by name, description, owning schedule template and business
 * link. ApplyFilter is shared by both methods, so totals match the pages.
 */
using System.Linq.Dynamic.Core;
using Jalrinix.Schedule.ScheduleTemps;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.Schedule.EntityFrameworkCore;

public class EfCoreWorkItemTempRepository : EfCoreRepository<ScheduleDbContext, WorkItemTemp, Guid>, IWorkItemTempRepository
{
    public EfCoreWorkItemTempRepository(ScheduleDbContext dbContext) : base(dbContext)
    {
    }

    public virtual async Task<List<WorkItemTemp>> GetListAsync(
        string filterText = null,
        string name = null,
        string description = null,
        Guid? scheduleTempId = null,
        string businessType = null,
        Guid? businessId = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0)
    {
        var query = ApplyFilter(await GetQueryableAsync(), filterText, name, description, scheduleTempId, businessType, businessId);
        // Defaults the sort to Id when none is given, which keeps page order fixed across calls.
        return await query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? "Id" : sorting).PageBy(skipCount, maxResultCount).ToListAsync();
    }

    public virtual async Task<long> GetCountAsync(
        string filterText = null,
        string name = null,
        string description = null,
        Guid? scheduleTempId = null,
        string businessType = null,
        Guid? businessId = null)
    {
        // Uses the same filter as GetListAsync but without sorting or paging, giving the total
        // across all pages.
        return await ApplyFilter(await GetQueryableAsync(), filterText, name, description, scheduleTempId, businessType, businessId).LongCountAsync();
    }

    protected virtual IQueryable<WorkItemTemp> ApplyFilter(
        IQueryable<WorkItemTemp> query,
        string filterText,
        string name,
        string description,
        Guid? scheduleTempId,
        string businessType,
        Guid? businessId)
    {
        // filterText searches Name, Description and BusinessType as substrings, and a match in any
        // one of them is enough. The other string filters each test one column, and the ids test
        // equality. All given conditions must hold together, and null or whitespace strings are
        // ignored.
        return query
            .WhereIf(!string.IsNullOrWhiteSpace(filterText), e => e.Name.Contains(filterText) || e.Description.Contains(filterText) || e.BusinessType.Contains(filterText))
            .WhereIf(!string.IsNullOrWhiteSpace(name), e => e.Name.Contains(name))
            .WhereIf(!string.IsNullOrWhiteSpace(description), e => e.Description.Contains(description))
            .WhereIf(scheduleTempId.HasValue, e => e.ScheduleTempId == scheduleTempId)
            .WhereIf(!string.IsNullOrWhiteSpace(businessType), e => e.BusinessType.Contains(businessType))
            .WhereIf(businessId.HasValue, e => e.BusinessId == businessId);
    }
}
