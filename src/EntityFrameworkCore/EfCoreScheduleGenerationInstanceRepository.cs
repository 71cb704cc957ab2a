/*
 * EF Core repository for schedule generation instances. Listing and counting go through the same
 * ApplyFilter, which can narrow by schedule, by schedule cycle and by an inclusive creation-time
 * range; listing then sorts by a Dynamic LINQ string or Id and pages.
 */
using System.Linq.Dynamic.Core;
using Jalrinix.Schedule.ScheduleGenerationInstances;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.Schedule.EntityFrameworkCore;

public class EfCoreScheduleGenerationInstanceRepository : EfCoreRepository<ScheduleDbContext, ScheduleGenerationInstance, Guid>, IScheduleGenerationInstanceRepository
{
    public EfCoreScheduleGenerationInstanceRepository(ScheduleDbContext dbContext) : base(dbContext)
    {
    }

    public virtual async Task<List<ScheduleGenerationInstance>> GetListAsync(
        string filterText = null,
        Guid? scheduleId = null,
        Guid? scheduleCycleId = null,
        DateTime? createTimeMin = null,
        DateTime? createTimeMax = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0)
    {
        var query = ApplyFilter(await GetQueryableAsync(), filterText, scheduleId, scheduleCycleId, createTimeMin, createTimeMax);
        // Count uses the unpaged filter, so with 45 matches and maxResultCount 20 the list holds
        // 20 rows while GetCountAsync reports 45.
        return await query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? "Id" : sorting).PageBy(skipCount, maxResultCount).ToListAsync();
    }

    public virtual async Task<long> GetCountAsync(
        string filterText = null,
        Guid? scheduleId = null,
        Guid? scheduleCycleId = null,
        DateTime? createTimeMin = null,
        DateTime? createTimeMax = null)
    {
        return await ApplyFilter(await GetQueryableAsync(), filterText, scheduleId, scheduleCycleId, createTimeMin, createTimeMax).LongCountAsync();
    }

    protected virtual IQueryable<ScheduleGenerationInstance> ApplyFilter(
        IQueryable<ScheduleGenerationInstance> query,
        string filterText,
        Guid? scheduleId,
        Guid? scheduleCycleId,
        DateTime? createTimeMin,
        DateTime? createTimeMax)
    {
        // Each condition applies only when its argument has a value. The time bounds are
        // inclusive, so createTimeMin equal to createTimeMax keeps only rows created at exactly
        // that instant.
        return query
            .WhereIf(scheduleId.HasValue, e => e.ScheduleId == scheduleId)
            .WhereIf(scheduleCycleId.HasValue, e => e.ScheduleCycleId == scheduleCycleId)
            .WhereIf(createTimeMin.HasValue, e => e.CreateTime >= createTimeMin.Value)
            .WhereIf(createTimeMax.HasValue, e => e.CreateTime <= createTimeMax.Value);
    }
}
