/*
 * Lists and counts per-user business type records, filtered by business type text, user and a
 * frequency range. The list and the count share ApplyFilter, so totals align with the pages.
 */
using System.Linq.Dynamic.Core;
using Jalrinix.Schedule.UserBusinessTypes;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.Schedule.EntityFrameworkCore;

public class EfCoreUserBusinessTypeRepository : EfCoreRepository<ScheduleDbContext, UserBusinessType, Guid>, IUserBusinessTypeRepository
{
    public EfCoreUserBusinessTypeRepository(ScheduleDbContext dbContext) : base(dbContext)
    {
    }

    public virtual async Task<List<UserBusinessType>> GetListAsync(
        string filterText = null,
        string businessType = null,
        Guid? userId = null,
        int? frequencyMin = null,
        int? frequencyMax = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0)
    {
        var query = ApplyFilter(await GetQueryableAsync(), filterText, businessType, userId, frequencyMin, frequencyMax);
        // sorting accepts a Dynamic LINQ clause, and an empty value falls back to Id. Paging runs
        // after filtering, so skipCount counts matching rows only.
        return await query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? "Id" : sorting).PageBy(skipCount, maxResultCount).ToListAsync();
    }

    public virtual async Task<long> GetCountAsync(
        string filterText = null,
        string businessType = null,
        Guid? userId = null,
        int? frequencyMin = null,
        int? frequencyMax = null)
    {
        return await ApplyFilter(await GetQueryableAsync(), filterText, businessType, userId, frequencyMin, frequencyMax).LongCountAsync();
    }

    protected virtual IQueryable<UserBusinessType> ApplyFilter(
        IQueryable<UserBusinessType> query,
        string filterText,
        string businessType,
        Guid? userId,
        int? frequencyMin,
        int? frequencyMax)
    {
        // filterText and businessType both test BusinessType as a substring, so giving both
        // requires each to occur. The frequency bounds are inclusive: min 2 and max 5 keeps
        // frequencies 2 through 5, and a min above the max matches nothing.
        return query
            .WhereIf(!string.IsNullOrWhiteSpace(filterText), e => e.BusinessType.Contains(filterText))
            .WhereIf(!string.IsNullOrWhiteSpace(businessType), e => e.BusinessType.Contains(businessType))
            .WhereIf(userId.HasValue, e => e.UserId == userId)
            .WhereIf(frequencyMin.HasValue, e => e.Frequency >= frequencyMin.Value)
            .WhereIf(frequencyMax.HasValue, e => e.Frequency <= frequencyMax.Value);
    }
}
