/*
 * EF Core repository for schedule remind configs. It offers the usual filtered, sorted, paged list
 * and count over one ApplyFilter, plus GetListByScheduleAsync, which returns all configs of one
 * schedule for one user without paging or sorting.
 */
using System.Linq.Dynamic.Core;
using Jalrinix.Schedule.ScheduleRemindConfigs;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.Schedule.EntityFrameworkCore;

public class EfCoreScheduleRemindConfigRepository : EfCoreRepository<ScheduleDbContext, ScheduleRemindConfig, Guid>, IScheduleRemindConfigRepository
{
    public EfCoreScheduleRemindConfigRepository(ScheduleDbContext dbContext) : base(dbContext)
    {
    }

    public virtual async Task<List<ScheduleRemindConfig>> GetListAsync(
        string filterText = null,
        Guid? scheduleId = null,
        string remindRule = null,
        DateTime? createTimeMin = null,
        DateTime? createTimeMax = null,
        Guid? userId = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0)
    {
        var query = ApplyFilter(await GetQueryableAsync(), filterText, scheduleId, remindRule, createTimeMin, createTimeMax, userId);
        // Sorting falls back to Id when none is given, then skip and take select the page.
        return await query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? "Id" : sorting).PageBy(skipCount, maxResultCount).ToListAsync();
    }

    public virtual async Task<long> GetCountAsync(
        string filterText = null,
        Guid? scheduleId = null,
        string remindRule = null,
        DateTime? createTimeMin = null,
        DateTime? createTimeMax = null,
        Guid? userId = null)
    {
        return await ApplyFilter(await GetQueryableAsync(), filterText, scheduleId, remindRule, createTimeMin, createTimeMax, userId).LongCountAsync();
    }

    public virtual Task<List<ScheduleRemindConfig>> GetListByScheduleAsync(Guid scheduleId, Guid? userId)
    {
        // Here userId is always compared, unlike in ApplyFilter: a null userId does not mean any
        // user, it selects only configs whose UserId equals null.
        return DbContext.ScheduleRemindConfigs.Where(x => x.ScheduleId == scheduleId && x.UserId == userId).ToListAsync();
    }

    protected virtual IQueryable<ScheduleRemindConfig> ApplyFilter(
        IQueryable<ScheduleRemindConfig> query,
        string filterText,
        Guid? scheduleId,
        string remindRule,
        DateTime? createTimeMin,
        DateTime? createTimeMax,
        Guid? userId)
    {
        // Blank text and null values skip their condition; filterText and remindRule both
        // substring-match RemindRule, the creation-time bounds are inclusive, and scheduleId and
        // userId match exactly, all combined with AND.
        return query
            .WhereIf(!string.IsNullOrWhiteSpace(filterText), e => e.RemindRule.Contains(filterText))
            .WhereIf(scheduleId.HasValue, e => e.ScheduleId == scheduleId)
            .WhereIf(!string.IsNullOrWhiteSpace(remindRule), e => e.RemindRule.Contains(remindRule))
            .WhereIf(createTimeMin.HasValue, e => e.CreateTime >= createTimeMin.Value)
            .WhereIf(createTimeMax.HasValue, e => e.CreateTime <= createTimeMax.Value)
            .WhereIf(userId.HasValue, e => e.UserId == userId);
    }
}
