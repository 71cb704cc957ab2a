/*
 * Queries work items with a wide set of filters for paged lists and counts, and flattens one
 * schedule's work items and their related rows into a table-like list. The list and count methods
 * share ApplyFilter. The flattening method loads the schedule, its work items and four child
 * tables in separate queries keyed by the work item ids, then joins them in memory.
 */
using System.Linq.Dynamic.Core;
using Jalrinix.Schedule.WorkItems;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.Schedule.EntityFrameworkCore;

public class EfCoreWorkItemRepository : EfCoreRepository<ScheduleDbContext, WorkItem, Guid>, IWorkItemRepository
{
    public EfCoreWorkItemRepository(ScheduleDbContext dbContext) : base(dbContext)
    {
    }

    public virtual async Task<List<WorkItem>> GetListAsync(
        string filterText = null,
        string name = null,
        string description = null,
        Guid? scheduleId = null,
        bool? isCompleted = null,
        DateTime? completedTimeMin = null,
        DateTime? completedTimeMax = null,
        Guid? userId = null,
        string imei = null,
        DateTime? createTimeMin = null,
        DateTime? createTimeMax = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0)
    {
        var query = ApplyFilter(await GetQueryableAsync(), filterText, name, description, scheduleId, isCompleted, completedTimeMin, completedTimeMax, userId, imei, createTimeMin, createTimeMax);
        // Sorting is a Dynamic LINQ string with Id as the fallback. PageBy skips skipCount matches
        // and then takes maxResultCount.
        return await query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? "Id" : sorting).PageBy(skipCount, maxResultCount).ToListAsync();
    }

    public virtual async Task<long> GetCountAsync(
        string filterText = null,
        string name = null,
        string description = null,
        Guid? scheduleId = null,
        bool? isCompleted = null,
        DateTime? completedTimeMin = null,
        DateTime? completedTimeMax = null,
        Guid? userId = null,
        string imei = null,
        DateTime? createTimeMin = null,
        DateTime? createTimeMax = null)
    {
        return await ApplyFilter(await GetQueryableAsync(), filterText, name, description, scheduleId, isCompleted, completedTimeMin, completedTimeMax, userId, imei, createTimeMin, createTimeMax).LongCountAsync();
    }

    public virtual async Task<List<WorkItemWithNavigationProperties>> GetListWithNavigationPropertiesByScheduleIdAsync(Guid scheduleId)
    {
        // FindAsync yields null when no schedule has this id, and the rows are still built, with a
        // null ScheduleEntity, for any work items that carry that id.
        var schedule = await DbContext.Schedules.FindAsync(scheduleId);
        var workItems = await DbContext.WorkItems.Where(x => x.ScheduleId == scheduleId).ToListAsync();
        var ids = workItems.Select(x => x.Id).ToList();
        // Each child table is fetched once with an IN list over all work item ids, so the number
        // of queries stays the same however many work items there are.
        var businesses = await DbContext.WorkItemBusinesses.Where(x => ids.Contains(x.WorkItemId)).ToListAsync();
        var participants = await DbContext.WorkItemParticipants.Where(x => ids.Contains(x.WorkItemId)).ToListAsync();
        var files = await DbContext.WorkItemFiles.Where(x => ids.Contains(x.WorkItemId)).ToListAsync();
        var labels = await DbContext.WorkItemLabels.Where(x => ids.Contains(x.WorkItemId)).ToListAsync();

        var rows = new List<WorkItemWithNavigationProperties>();
        foreach (var workItem in workItems)
        {
            var workItemParticipants = participants.Where(x => x.WorkItemId == workItem.Id).ToList();
            var workItemFiles = files.Where(x => x.WorkItemId == workItem.Id).ToList();
            var workItemLabels = labels.Where(x => x.WorkItemId == workItem.Id).ToList();
            // Only the first business link found for each work item is kept, and it is repeated on
            // each of that item's rows.
            var business = businesses.FirstOrDefault(x => x.WorkItemId == workItem.Id);
            // A work item yields as many rows as its longest child list, and at least one. With 3
            // participants, 1 file and no labels it gives 3 rows: the file appears on row 0 only,
            // and the label is null throughout.
            var count = new[] { 1, workItemParticipants.Count, workItemFiles.Count, workItemLabels.Count }.Max();
            // Row i pairs the i-th participant, file and label purely by position, so items on one
            // row are not otherwise related; ElementAtOrDefault returns null past the end of a
            // list.
            for (var i = 0; i < count; i++)
            {
                rows.Add(new WorkItemWithNavigationProperties
                {
                    ScheduleEntity = schedule,
                    WorkItem = workItem,
                    WorkItemBusiness = business,
                    WorkItemParticipant = workItemParticipants.ElementAtOrDefault(i),
                    WorkItemFile = workItemFiles.ElementAtOrDefault(i),
                    WorkItemLabel = workItemLabels.ElementAtOrDefault(i)
                });
            }
        }

        return rows;
    }

    protected virtual IQueryable<WorkItem> ApplyFilter(
        IQueryable<WorkItem> query,
        string filterText,
        string name,
        string description,
        Guid? scheduleId,
        bool? isCompleted,
        DateTime? completedTimeMin,
        DateTime? completedTimeMax,
        Guid? userId,
        string imei,
        DateTime? createTimeMin,
        DateTime? createTimeMax)
    {
        // Conditions are added only for given arguments, and all added ones must hold. filterText
        // matches Name, Description or Imei as a substring. isCompleted filters on equality, so
        // false returns incomplete items. Both time ranges include their endpoints.
        return query
            .WhereIf(!string.IsNullOrWhiteSpace(filterText), e => e.Name.Contains(filterText) || e.Description.Contains(filterText) || e.Imei.Contains(filterText))
            .WhereIf(!string.IsNullOrWhiteSpace(name), e => e.Name.Contains(name))
            .WhereIf(!string.IsNullOrWhiteSpace(description), e => e.Description.Contains(description))
            .WhereIf(scheduleId.HasValue, e => e.ScheduleId == scheduleId)
            .WhereIf(isCompleted.HasValue, e => e.IsCompleted == isCompleted)
            .WhereIf(completedTimeMin.HasValue, e => e.CompletedTime >= completedTimeMin.Value)
            .WhereIf(completedTimeMax.HasValue, e => e.CompletedTime <= completedTimeMax.Value)
            .WhereIf(userId.HasValue, e => e.UserId == userId)
            .WhereIf(!string.IsNullOrWhiteSpace(imei), e => e.Imei.Contains(imei))
            .WhereIf(createTimeMin.HasValue, e => e.CreateTime >= createTimeMin.Value)
            .WhereIf(createTimeMax.HasValue, e => e.CreateTime <= createTimeMax.Value);
    }
}
