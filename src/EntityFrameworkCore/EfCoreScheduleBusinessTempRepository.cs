/*
 * EF Core repository for schedule business temp rows, listing and counting through one shared
 * ApplyFilter. Listing sorts by the given Dynamic LINQ string or by Id and then pages, so list and
 * count see the same set of matches.
 */
using System.Linq.Dynamic.Core;
using Jalrinix.Schedule.ScheduleTemps;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.Schedule.EntityFrameworkCore;

public class EfCoreScheduleBusinessTempRepository : EfCoreRepository<ScheduleDbContext, ScheduleBusinessTemp, Guid>, IScheduleBusinessTempRepository
{
    public EfCoreScheduleBusinessTempRepository(ScheduleDbContext dbContext) : base(dbContext)
    {
    }

    public virtual async Task<List<ScheduleBusinessTemp>> GetListAsync(
        string filterText = null,
        Guid? scheduleTempId = null,
        string businessType = null,
        Guid? businessId = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0)
    {
        var query = ApplyFilter(await GetQueryableAsync(), filterText, scheduleTempId, businessType, businessId);
        // With the defaults, skip 0 and take int.MaxValue, every matching row is returned in one
        // list.
        return await query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? "Id" : sorting).PageBy(skipCount, maxResultCount).ToListAsync();
    }

    public virtual async Task<long> GetCountAsync(
        string filterText = null,
        Guid? scheduleTempId = null,
        string businessType = null,
        Guid? businessId = null)
    {
        return await ApplyFilter(await GetQueryableAsync(), filterText, scheduleTempId, businessType, businessId).LongCountAsync();
    }

    protected virtual IQueryable<ScheduleBusinessTemp> ApplyFilter(
        IQueryable<ScheduleBusinessTemp> query,
        string filterText,
        Guid? scheduleTempId,
        string businessType,
        Guid? businessId)
    {
        // Text filters apply only when non-blank and do substring matching on BusinessType; the
        // scheduleTempId and businessId filters apply only when they hold a value and compare
        // exactly. All active conditions are combined with AND.
        return query
            .WhereIf(!string.IsNullOrWhiteSpace(filterText), e => e.BusinessType.Contains(filterText))
            .WhereIf(scheduleTempId.HasValue, e => e.ScheduleTempId == scheduleTempId)
            .WhereIf(!string.IsNullOrWhiteSpace(businessType), e => e.BusinessType.Contains(businessType))
            .WhereIf(businessId.HasValue, e => e.BusinessId == businessId);
    }
}
