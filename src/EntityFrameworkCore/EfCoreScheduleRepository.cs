/*
 * EF Core repository for schedules. Besides the filtered, sorted, paged list and count, it finds
 * schedules of a status whose planning starts in a window, and builds flattened rows with
 * navigation properties: schedules are filtered and paged first, then GetNavigationRowsAsync loads
 * their plannings, remind configs, files, labels, participants, work items and businesses with one
 * query per table and zips the child lists into rows. Because of that expansion, the navigation
 * count counts schedules, not rows.
 */
using System.Linq.Dynamic.Core;
using Jalrinix.Schedule.Schedules;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.Schedule.EntityFrameworkCore;

public class EfCoreScheduleRepository : EfCoreRepository<ScheduleDbContext, ScheduleEntity, Guid>, IScheduleRepository
{
    public EfCoreScheduleRepository(ScheduleDbContext dbContext) : base(dbContext)
    {
    }

    public virtual async Task<List<ScheduleEntity>> GetListAsync(
        string filterText = null,
        string name = null,
        string description = null,
        Guid? userId = null,
        string imei = null,
        DateTime? createTimeMin = null,
        DateTime? createTimeMax = null,
        ScheduleStatus? status = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0)
    {
        var query = ApplyFilter(await GetQueryableAsync(), filterText, name, description, userId, imei, createTimeMin, createTimeMax, status);
        return await query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? "Id" : sorting).PageBy(skipCount, maxResultCount).ToListAsync();
    }

    public virtual async Task<long> GetCountAsync(
        string filterText = null,
        string name = null,
        string description = null,
        Guid? userId = null,
        string imei = null,
        DateTime? createTimeMin = null,
        DateTime? createTimeMax = null,
        ScheduleStatus? status = null)
    {
        return await ApplyFilter(await GetQueryableAsync(), filterText, name, description, userId, imei, createTimeMin, createTimeMax, status).LongCountAsync();
    }

    public virtual async Task<List<ScheduleEntity>> GetListAsync(DateTime start, DateTime end, ScheduleStatus status)
    {
        // A schedule qualifies if it has the given status and at least one planning whose
        // PlanStartTime lies in [start, end], both ends inclusive; schedules without a planning
        // never match, and each schedule appears once even if several plannings fall in the
        // window.
        return await DbContext.Schedules
            .Where(s => s.Status == status && DbContext.SchedulePlannings.Any(p => p.ScheduleId == s.Id && p.PlanStartTime >= start && p.PlanStartTime <= end))
            .ToListAsync();
    }

    public virtual async Task<List<ScheduleWithNavigationProperties>> GetWithNavigationPropertiesAsync(Guid id)
    {
        // Returns a list because a single schedule expands into several rows; an unknown id gives
        // an empty list.
        return await GetNavigationRowsAsync(await DbContext.Schedules.Where(s => s.Id == id).ToListAsync());
    }

    public virtual async Task<List<ScheduleWithNavigationProperties>> GetListWithNavigationPropertiesAsync(
        string filterText = null,
        string name = null,
        string description = null,
        Guid? userId = null,
        string imei = null,
        DateTime? createTimeMin = null,
        DateTime? createTimeMax = null,
        DateTime? planStartTimeMin = null,
        DateTime? planStartTimeMax = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0)
    {
        // Status is passed as null, so these navigation queries never filter by status. Sorting
        // and paging act on schedules before expansion, so a page of 10 schedules can yield more
        // than 10 rows.
        var query = ApplyPlanStartTimeFilter(ApplyFilter(await GetQueryableAsync(), filterText, name, description, userId, imei, createTimeMin, createTimeMax, null), planStartTimeMin, planStartTimeMax);
        return await GetNavigationRowsAsync(await query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? "Id" : sorting).PageBy(skipCount, maxResultCount).ToListAsync());
    }

    public virtual async Task<long> GetCountWithNavigationPropertiesAsync(
        string filterText = null,
        string name = null,
        string description = null,
        Guid? userId = null,
        string imei = null,
        DateTime? createTimeMin = null,
        DateTime? createTimeMax = null,
        DateTime? planStartTimeMin = null,
        DateTime? planStartTimeMax = null)
    {
        // Counts schedules matching the same filters, not the expanded rows the list method
        // returns.
        return await ApplyPlanStartTimeFilter(ApplyFilter(await GetQueryableAsync(), filterText, name, description, userId, imei, createTimeMin, createTimeMax, null), planStartTimeMin, planStartTimeMax).LongCountAsync();
    }

    protected virtual IQueryable<ScheduleEntity> ApplyPlanStartTimeFilter(IQueryable<ScheduleEntity> query, DateTime? planStartTimeMin, DateTime? planStartTimeMax)
    {
        // With either bound set, a schedule must have a planning starting inside the inclusive
        // range. With neither set, the filter still applies and keeps only schedules that have a
        // planning whose PlanStartTime is null, so schedules with a planned start are excluded.
        var plannings = planStartTimeMin.HasValue || planStartTimeMax.HasValue
            ? DbContext.SchedulePlannings
                .WhereIf(planStartTimeMin.HasValue, p => p.PlanStartTime >= planStartTimeMin)
                .WhereIf(planStartTimeMax.HasValue, p => p.PlanStartTime <= planStartTimeMax)
            : DbContext.SchedulePlannings.Where(p => p.PlanStartTime == null);
        // Any() becomes an EXISTS subquery, so a schedule with no planning row passes neither
        // branch.
        return query.Where(s => plannings.Any(p => p.ScheduleId == s.Id));
    }

    protected virtual async Task<List<ScheduleWithNavigationProperties>> GetNavigationRowsAsync(List<ScheduleEntity> schedules)
    {
        // Related rows for all schedules are fetched up front with one IN query per table rather
        // than one round trip per schedule; an empty input still issues these queries and returns
        // an empty list.
        var ids = schedules.Select(s => s.Id).ToList();
        var plannings = await DbContext.SchedulePlannings.Where(x => ids.Contains(x.ScheduleId)).ToListAsync();
        var remindConfigs = await DbContext.ScheduleRemindConfigs.Where(x => ids.Contains(x.ScheduleId)).ToListAsync();
        var files = await DbContext.ScheduleFiles.Where(x => ids.Contains(x.ScheduleId)).ToListAsync();
        var labels = await DbContext.ScheduleLabels.Where(x => ids.Contains(x.ScheduleId)).ToListAsync();
        var participants = await DbContext.ScheduleParticipants.Where(x => ids.Contains(x.ScheduleId)).ToListAsync();
        // WorkItem.ScheduleId is nullable, so unlinked work items are excluded before the IN test
        // on its value.
        var workItems = await DbContext.WorkItems.Where(x => x.ScheduleId != null && ids.Contains(x.ScheduleId.Value)).ToListAsync();
        var businesses = await DbContext.ScheduleBusinesses.Where(x => ids.Contains(x.ScheduleId)).ToListAsync();

        var rows = new List<ScheduleWithNavigationProperties>();
        foreach (var schedule in schedules)
        {
            var scheduleFiles = files.Where(x => x.ScheduleId == schedule.Id).ToList();
            var scheduleLabels = labels.Where(x => x.ScheduleId == schedule.Id).ToList();
            var scheduleParticipants = participants.Where(x => x.ScheduleId == schedule.Id).ToList();
            var scheduleWorkItems = workItems.Where(x => x.ScheduleId == schedule.Id).ToList();
            var scheduleBusinesses = businesses.Where(x => x.ScheduleId == schedule.Id).ToList();
            // Only the first planning and remind config found per schedule is used and repeated on
            // every row; without an ORDER BY the database decides which one comes first when there
            // are several.
            var planning = plannings.FirstOrDefault(x => x.ScheduleId == schedule.Id);
            var remindConfig = remindConfigs.FirstOrDefault(x => x.ScheduleId == schedule.Id);
            // The row count per schedule is the longest child list, at least 1, so a schedule with
            // no children still gets one row. Example: 2 files, 3 labels and nothing else give 3
            // rows.
            var count = new[] { 1, scheduleFiles.Count, scheduleLabels.Count, scheduleParticipants.Count, scheduleWorkItems.Count, scheduleBusinesses.Count }.Max();
            for (var i = 0; i < count; i++)
            {
                // Row i pairs the i-th item of each list, and ElementAtOrDefault gives null where
                // a list is shorter: in the example above the third row has the third label and no
                // file. Items sharing a row are not otherwise related to each other.
                rows.Add(new ScheduleWithNavigationProperties
                {
                    ScheduleEntity = schedule,
                    SchedulePlanning = planning,
                    ScheduleRemindConfig = remindConfig,
                    ScheduleFile = scheduleFiles.ElementAtOrDefault(i),
                    ScheduleLabel = scheduleLabels.ElementAtOrDefault(i),
                    ScheduleParticipant = scheduleParticipants.ElementAtOrDefault(i),
                    WorkItem = scheduleWorkItems.ElementAtOrDefault(i),
                    ScheduleBusiness = scheduleBusinesses.ElementAtOrDefault(i)
                });
            }
        }

        return rows;
    }

    protected virtual IQueryable<ScheduleEntity> ApplyFilter(
        IQueryable<ScheduleEntity> query,
        string filterText,
        string name,
        string description,
        Guid? userId,
        string imei,
        DateTime? createTimeMin,
        DateTime? createTimeMax,
        ScheduleStatus? status)
    {
        // filterText matches a substring of name, description or IMEI; each other filter narrows
        // with AND and is skipped when null or blank, and status is an exact match.
        return query
            .WhereIf(!string.IsNullOrWhiteSpace(filterText), e => e.Name.Contains(filterText) || e.Description.Contains(filterText) || e.Imei.Contains(filterText))
            .WhereIf(!string.IsNullOrWhiteSpace(name), e => e.Name.Contains(name))
            .WhereIf(!string.IsNullOrWhiteSpace(description), e => e.Description.Contains(description))
            .WhereIf(userId.HasValue, e => e.UserId == userId)
            .WhereIf(!string.IsNullOrWhiteSpace(imei), e => e.Imei.Contains(imei))
            .WhereIf(createTimeMin.HasValue, e => e.CreateTime >= createTimeMin.Value)
            .WhereIf(createTimeMax.HasValue, e => e.CreateTime <= createTimeMax.Value)
            .WhereIf(status.HasValue, e => e.Status == status);
    }
}
