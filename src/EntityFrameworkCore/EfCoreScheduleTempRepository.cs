/*
 * Reads schedule templates from the database for listing, counting and single lookup, each paired
 * with its business templates and work-item templates. The list and count methods pass the same
 * arguments through ApplyFilter, so a page and its total agree on which rows match. The list then
 * sorts and pages, and hands that page to GetNavigationPropertiesAsync, which loads the child rows
 * for all of those templates at once.
 */
using System.Linq.Dynamic.Core;
using Jalrinix.Schedule.ScheduleTemps;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.Schedule.EntityFrameworkCore;

public class EfCoreScheduleTempRepository : EfCoreRepository<ScheduleDbContext, ScheduleTemp, Guid>, IScheduleTempRepository
{
    public EfCoreScheduleTempRepository(ScheduleDbContext dbContext) : base(dbContext)
    {
    }

    public virtual async Task<List<ScheduleTempWithNavigationProperties>> GetListWithNavigationPropertiesAsync(
        string filterText = null,
        string name = null,
        string description = null,
        Guid? userId = null,
        DateTime? createTimeMin = null,
        DateTime? createTimeMax = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0)
    {
        var query = ApplyFilter(await GetQueryableAsync(), filterText, name, description, userId, createTimeMin, createTimeMax);
        // Sorting is a Dynamic LINQ string such as "Name desc" and falls back to Id so page order
        // is fixed. PageBy skips and then takes, so skipCount 20 with maxResultCount 10 yields
        // matches 21 to 30.
        return await GetNavigationPropertiesAsync(await query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? "Id" : sorting).PageBy(skipCount, maxResultCount).ToListAsync());
    }

    public virtual async Task<long> GetCountAsync(
        string filterText = null,
        string name = null,
        string description = null,
        Guid? userId = null,
        DateTime? createTimeMin = null,
        DateTime? createTimeMax = null)
    {
        return await ApplyFilter(await GetQueryableAsync(), filterText, name, description, userId, createTimeMin, createTimeMax).LongCountAsync();
    }

    public virtual async Task<ScheduleTempWithNavigationProperties> GetWithNavigationPropertiesAsync(Guid id)
    {
        // Wraps the single template in a one-element list to reuse the batch loader; the result
        // has the same length, so index 0 is this template's entry.
        return (await GetNavigationPropertiesAsync(new List<ScheduleTemp> { await GetAsync(id) }))[0];
    }

    protected virtual async Task<List<ScheduleTempWithNavigationProperties>> GetNavigationPropertiesAsync(List<ScheduleTemp> scheduleTemps)
    {
        // Runs one query per child table using an IN list of all ids rather than one per template,
        // then groups in memory; an empty input gives empty queries and an empty result, and
        // output order follows the input order.
        var ids = scheduleTemps.Select(x => x.Id).ToList();
        var businessTemps = await DbContext.ScheduleBusinessTemps.Where(x => ids.Contains(x.ScheduleTempId)).ToListAsync();
        var workItemTemps = await DbContext.WorkItemTemps.Where(x => ids.Contains(x.ScheduleTempId)).ToListAsync();
        return scheduleTemps.Select(scheduleTemp => new ScheduleTempWithNavigationProperties
        {
            ScheduleTemp = scheduleTemp,
            ScheduleBusinessTemps = businessTemps.Where(x => x.ScheduleTempId == scheduleTemp.Id).ToList(),
            WorkItemTemps = workItemTemps.Where(x => x.ScheduleTempId == scheduleTemp.Id).ToList()
        }).ToList();
    }

    protected virtual IQueryable<ScheduleTemp> ApplyFilter(
        IQueryable<ScheduleTemp> query,
        string filterText,
        string name,
        string description,
        Guid? userId,
        DateTime? createTimeMin,
        DateTime? createTimeMax)
    {
        // Each WhereIf adds its condition only when the argument is given, so null or whitespace
        // strings and null values impose nothing. The conditions that are added must all hold,
        // filterText matches a substring of Name or of Description, and both time bounds are
        // inclusive.
        return query
            .WhereIf(!string.IsNullOrWhiteSpace(filterText), e => e.Name.Contains(filterText) || e.Description.Contains(filterText))
            .WhereIf(!string.IsNullOrWhiteSpace(name), e => e.Name.Contains(name))
            .WhereIf(!string.IsNullOrWhiteSpace(description), e => e.Description.Contains(description))
            .WhereIf(userId.HasValue, e => e.UserId == userId)
            .WhereIf(createTimeMin.HasValue, e => e.CreateTime >= createTimeMin.Value)
            .WhereIf(createTimeMax.HasValue, e => e.CreateTime <= createTimeMax.Value);
    }
}
