/*
 * EF Core repository for schedule labels with filtered, sorted, paged listing and a count, both
 * driven by one ApplyFilter so totals match the pages.
 */
using System.Linq.Dynamic.Core;
using Jalrinix.Schedule.ScheduleLabels;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.Schedule.EntityFrameworkCore;

public class EfCoreScheduleLabelRepository : EfCoreRepository<ScheduleDbContext, ScheduleLabel, Guid>, IScheduleLabelRepository
{
    public EfCoreScheduleLabelRepository(ScheduleDbContext dbContext) : base(dbContext)
    {
    }

    public virtual async Task<List<ScheduleLabel>> GetListAsync(
        string filterText = null,
        Guid? scheduleId = null,
        string label = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0)
    {
        var query = ApplyFilter(await GetQueryableAsync(), filterText, scheduleId, label);
        // Sorting defaults to Id when no sort string is given, and PageBy then applies skip and
        // take.
        return await query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? "Id" : sorting).PageBy(skipCount, maxResultCount).ToListAsync();
    }

    public virtual async Task<long> GetCountAsync(
        string filterText = null,
        Guid? scheduleId = null,
        string label = null)
    {
        return await ApplyFilter(await GetQueryableAsync(), filterText, scheduleId, label).LongCountAsync();
    }

    protected virtual IQueryable<ScheduleLabel> ApplyFilter(
        IQueryable<ScheduleLabel> query,
        string filterText,
        Guid? scheduleId,
        string label)
    {
        // filterText and label both substring-match Label and apply only when non-blank, so giving
        // both requires the label to contain each; scheduleId matches exactly when given.
        return query
            .WhereIf(!string.IsNullOrWhiteSpace(filterText), e => e.Label.Contains(filterText))
            .WhereIf(scheduleId.HasValue, e => e.ScheduleId == scheduleId)
            .WhereIf(!string.IsNullOrWhiteSpace(label), e => e.Label.Contains(label));
    }
}
