/*
 * Lists and counts template-use records by template, schedule or user, building the count from the
 * same ApplyFilter as the list so totals match the pages.
 */
using System.Linq.Dynamic.Core;
using Jalrinix.Schedule.ScheduleTempUses;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.Schedule.EntityFrameworkCore;

public class EfCoreScheduleTempUseRepository : EfCoreRepository<ScheduleDbContext, ScheduleTempUse, Guid>, IScheduleTempUseRepository
{
    public EfCoreScheduleTempUseRepository(ScheduleDbContext dbContext) : base(dbContext)
    {
    }

    public virtual async Task<List<ScheduleTempUse>> GetListAsync(
        string filterText = null,
        Guid? scheduleTempId = null,
        Guid? scheduleId = null,
        Guid? userId = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0)
    {
        var query = ApplyFilter(await GetQueryableAsync(), filterText, scheduleTempId, scheduleId, userId);
        // The default sort on Id gives paging a fixed order. Because maxResultCount defaults to
        // int.MaxValue, an unpaged call returns every match.
        return await query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? "Id" : sorting).PageBy(skipCount, maxResultCount).ToListAsync();
    }

    public virtual async Task<long> GetCountAsync(
        string filterText = null,
        Guid? scheduleTempId = null,
        Guid? scheduleId = null,
        Guid? userId = null)
    {
        return await ApplyFilter(await GetQueryableAsync(), filterText, scheduleTempId, scheduleId, userId).LongCountAsync();
    }

    protected virtual IQueryable<ScheduleTempUse> ApplyFilter(
        IQueryable<ScheduleTempUse> query,
        string filterText,
        Guid? scheduleTempId,
        Guid? scheduleId,
        Guid? userId)
    {
        // Only the three id filters apply, each as exact equality and only when given; with none
        // given every row matches.
        return query
            .WhereIf(scheduleTempId.HasValue, e => e.ScheduleTempId == scheduleTempId)
            .WhereIf(scheduleId.HasValue, e => e.ScheduleId == scheduleId)
            .WhereIf(userId.HasValue, e => e.UserId == userId);
    }
}
