/*
 * EF Core repository for schedule cycles, offering a filtered, sorted, paged list and a count that
 * reuse one ApplyFilter. Filters cover the cron text, an inclusive creation-time range, the user
 * and the schedule.
 */
using System.Linq.Dynamic.Core;
using Jalrinix.Schedule.ScheduleCycles;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.Schedule.EntityFrameworkCore;

public class EfCoreScheduleCycleRepository : EfCoreRepository<ScheduleDbContext, ScheduleCycle, Guid>, IScheduleCycleRepository
{
    public EfCoreScheduleCycleRepository(ScheduleDbContext dbContext) : base(dbContext)
    {
    }

    public virtual async Task<List<ScheduleCycle>> GetListAsync(
        string filterText = null,
        string cron = null,
        DateTime? createTimeMin = null,
        DateTime? createTimeMax = null,
        Guid? userId = null,
        Guid? scheduleId = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0)
    {
        var query = ApplyFilter(await GetQueryableAsync(), filterText, cron, createTimeMin, createTimeMax, userId, scheduleId);
        // An empty or whitespace sort string falls back to ordering by Id, so paging always runs
        // over a defined order.
        return await query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? "Id" : sorting).PageBy(skipCount, maxResultCount).ToListAsync();
    }

    public virtual async Task<long> GetCountAsync(
        string filterText = null,
        string cron = null,
        DateTime? createTimeMin = null,
        DateTime? createTimeMax = null,
        Guid? userId = null,
        Guid? scheduleId = null)
    {
        return await ApplyFilter(await GetQueryableAsync(), filterText, cron, createTimeMin, createTimeMax, userId, scheduleId).LongCountAsync();
    }

    protected virtual IQueryable<ScheduleCycle> ApplyFilter(
        IQueryable<ScheduleCycle> query,
        string filterText,
        string cron,
        DateTime? createTimeMin,
        DateTime? createTimeMax,
        Guid? userId,
        Guid? scheduleId)
    {
        // Both creation-time bounds are inclusive and independent: a row created exactly at
        // createTimeMax still matches, and a max earlier than the min returns nothing. filterText
        // and cron both test Cron by substring, so supplying both requires each; userId and
        // scheduleId match exactly.
        return query
            .WhereIf(!string.IsNullOrWhiteSpace(filterText), e => e.Cron.Contains(filterText))
            .WhereIf(!string.IsNullOrWhiteSpace(cron), e => e.Cron.Contains(cron))
            .WhereIf(createTimeMin.HasValue, e => e.CreateTime >= createTimeMin.Value)
            .WhereIf(createTimeMax.HasValue, e => e.CreateTime <= createTimeMax.Value)
            .WhereIf(userId.HasValue, e => e.UserId == userId)
            .WhereIf(scheduleId.HasValue, e => e.ScheduleId == scheduleId);
    }
}
