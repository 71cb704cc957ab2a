/*
 * EF Core repository for schedule plannings. Listing and counting share one ApplyFilter with
 * inclusive ranges on planned and actual start and end times plus an optional schedule id; listing
 * sorts by a Dynamic LINQ string or Id and pages. FindByScheduleAsync looks up the planning of one
 * schedule.
 */
using System.Linq.Dynamic.Core;
using Jalrinix.Schedule.SchedulePlannings;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.Schedule.EntityFrameworkCore;

public class EfCoreSchedulePlanningRepository : EfCoreRepository<ScheduleDbContext, SchedulePlanning, Guid>, ISchedulePlanningRepository
{
    public EfCoreSchedulePlanningRepository(ScheduleDbContext dbContext) : base(dbContext)
    {
    }

    public virtual async Task<List<SchedulePlanning>> GetListAsync(
        string filterText = null,
        Guid? scheduleId = null,
        DateTime? planStartTimeMin = null,
        DateTime? planStartTimeMax = null,
        DateTime? planEndTimeMin = null,
        DateTime? planEndTimeMax = null,
        DateTime? actualStartTimeMin = null,
        DateTime? actualStartTimeMax = null,
        DateTime? actualEndTimeMin = null,
        DateTime? actualEndTimeMax = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0)
    {
        var query = ApplyFilter(await GetQueryableAsync(), filterText, scheduleId, planStartTimeMin, planStartTimeMax, planEndTimeMin, planEndTimeMax, actualStartTimeMin, actualStartTimeMax, actualEndTimeMin, actualEndTimeMax);
        // Count uses the same filters without paging, so callers can show a page alongside the
        // full match total; an empty sort string orders by Id.
        return await query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? "Id" : sorting).PageBy(skipCount, maxResultCount).ToListAsync();
    }

    public virtual async Task<long> GetCountAsync(
        string filterText = null,
        Guid? scheduleId = null,
        DateTime? planStartTimeMin = null,
        DateTime? planStartTimeMax = null,
        DateTime? planEndTimeMin = null,
        DateTime? planEndTimeMax = null,
        DateTime? actualStartTimeMin = null,
        DateTime? actualStartTimeMax = null,
        DateTime? actualEndTimeMin = null,
        DateTime? actualEndTimeMax = null)
    {
        return await ApplyFilter(await GetQueryableAsync(), filterText, scheduleId, planStartTimeMin, planStartTimeMax, planEndTimeMin, planEndTimeMax, actualStartTimeMin, actualStartTimeMax, actualEndTimeMin, actualEndTimeMax).LongCountAsync();
    }

    public virtual Task<SchedulePlanning> FindByScheduleAsync(Guid scheduleId)
    {
        // ABP's predicate FindAsync uses SingleOrDefault: it returns null when no planning has
        // this schedule id and throws when more than one does.
        return FindAsync(x => x.ScheduleId == scheduleId);
    }

    protected virtual IQueryable<SchedulePlanning> ApplyFilter(
        IQueryable<SchedulePlanning> query,
        string filterText,
        Guid? scheduleId,
        DateTime? planStartTimeMin,
        DateTime? planStartTimeMax,
        DateTime? planEndTimeMin,
        DateTime? planEndTimeMax,
        DateTime? actualStartTimeMin,
        DateTime? actualStartTimeMax,
        DateTime? actualEndTimeMin,
        DateTime? actualEndTimeMax)
    {
        // Each of the eight bounds applies on its own and only when it has a value, with both ends
        // inclusive; for example, planStartTimeMin alone keeps plannings that start at or after
        // it. If the actual-time columns are nullable, a row with no actual time never satisfies a
        // bound on that column.
        return query
            .WhereIf(scheduleId.HasValue, e => e.ScheduleId == scheduleId)
            .WhereIf(planStartTimeMin.HasValue, e => e.PlanStartTime >= planStartTimeMin.Value)
            .WhereIf(planStartTimeMax.HasValue, e => e.PlanStartTime <= planStartTimeMax.Value)
            .WhereIf(planEndTimeMin.HasValue, e => e.PlanEndTime >= planEndTimeMin.Value)
            .WhereIf(planEndTimeMax.HasValue, e => e.PlanEndTime <= planEndTimeMax.Value)
            .WhereIf(actualStartTimeMin.HasValue, e => e.ActualStartTime >= actualStartTimeMin.Value)
            .WhereIf(actualStartTimeMax.HasValue, e => e.ActualStartTime <= actualStartTimeMax.Value)
            .WhereIf(actualEndTimeMin.HasValue, e => e.ActualEndTime >= actualEndTimeMin.Value)
            .WhereIf(actualEndTimeMax.HasValue, e => e.ActualEndTime <= actualEndTimeMax.Value);
    }
}
