/*
 * EF Core repository for schedule business links with filtered, sorted, paged listing and a
 * matching count, both built on the same ApplyFilter; an empty sort string orders by Id.
 */
using System.Linq.Dynamic.Core;
using Jalrinix.Schedule.ScheduleBusinesses;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.Schedule.EntityFrameworkCore;

public class EfCoreScheduleBusinessRepository : EfCoreRepository<ScheduleDbContext, ScheduleBusiness, Guid>, IScheduleBusinessRepository
{
    public EfCoreScheduleBusinessRepository(ScheduleDbContext dbContext) : base(dbContext)
    {
    }

    public virtual async Task<List<ScheduleBusiness>> GetListAsync(
        string filterText = null,
        Guid? scheduleId = null,
        string businessType = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0)
    {
        var query = ApplyFilter(await GetQueryableAsync(), filterText, scheduleId, businessType);
        // PageBy skips then takes: skipCount 20 with maxResultCount 10 returns the 21st to 30th
        // rows of the ordered set.
        return await query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? "Id" : sorting).PageBy(skipCount, maxResultCount).ToListAsync();
    }

    public virtual async Task<long> GetCountAsync(
        string filterText = null,
        Guid? scheduleId = null,
        string businessType = null)
    {
        return await ApplyFilter(await GetQueryableAsync(), filterText, scheduleId, businessType).LongCountAsync();
    }

    protected virtual IQueryable<ScheduleBusiness> ApplyFilter(
        IQueryable<ScheduleBusiness> query,
        string filterText,
        Guid? scheduleId,
        string businessType)
    {
        // filterText and businessType both substring-match BusinessType, so giving both requires
        // it to contain each; scheduleId matches exactly and only when given.
        return query
            .WhereIf(!string.IsNullOrWhiteSpace(filterText), e => e.BusinessType.Contains(filterText))
            .WhereIf(scheduleId.HasValue, e => e.ScheduleId == scheduleId)
            .WhereIf(!string.IsNullOrWhiteSpace(businessType), e => e.BusinessType.Contains(businessType));
    }
}
