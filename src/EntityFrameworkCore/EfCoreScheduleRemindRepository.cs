/*
 * EF Core repository for schedule reminds. List and count share an ApplyFilter with exact
 * reminder-config and user matches and inclusive ranges on remind time and on the integer Type,
 * Status and Result columns; listing sorts by a Dynamic LINQ string or Id and pages.
 */
using System.Linq.Dynamic.Core;
using Jalrinix.Schedule.ScheduleReminds;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.Schedule.EntityFrameworkCore;

public class EfCoreScheduleRemindRepository : EfCoreRepository<ScheduleDbContext, ScheduleRemind, Guid>, IScheduleRemindRepository
{
    public EfCoreScheduleRemindRepository(ScheduleDbContext dbContext) : base(dbContext)
    {
    }

    public virtual async Task<List<ScheduleRemind>> GetListAsync(
        string filterText = null,
        Guid? remindConfigId = null,
        DateTime? remindTimeMin = null,
        DateTime? remindTimeMax = null,
        int? typeMin = null,
        int? typeMax = null,
        Guid? userId = null,
        int? statusMin = null,
        int? statusMax = null,
        int? resultMin = null,
        int? resultMax = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0)
    {
        var query = ApplyFilter(await GetQueryableAsync(), filterText, remindConfigId, remindTimeMin, remindTimeMax, typeMin, typeMax, userId, statusMin, statusMax, resultMin, resultMax);
        // Paging follows the order: skipCount 10 and maxResultCount 5 return the 11th to 15th rows
        // after sorting.
        return await query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? "Id" : sorting).PageBy(skipCount, maxResultCount).ToListAsync();
    }

    public virtual async Task<long> GetCountAsync(
        string filterText = null,
        Guid? remindConfigId = null,
        DateTime? remindTimeMin = null,
        DateTime? remindTimeMax = null,
        int? typeMin = null,
        int? typeMax = null,
        Guid? userId = null,
        int? statusMin = null,
        int? statusMax = null,
        int? resultMin = null,
        int? resultMax = null)
    {
        return await ApplyFilter(await GetQueryableAsync(), filterText, remindConfigId, remindTimeMin, remindTimeMax, typeMin, typeMax, userId, statusMin, statusMax, resultMin, resultMax).LongCountAsync();
    }

    protected virtual IQueryable<ScheduleRemind> ApplyFilter(
        IQueryable<ScheduleRemind> query,
        string filterText,
        Guid? remindConfigId,
        DateTime? remindTimeMin,
        DateTime? remindTimeMax,
        int? typeMin,
        int? typeMax,
        Guid? userId,
        int? statusMin,
        int? statusMax,
        int? resultMin,
        int? resultMax)
    {
        // Every bound is inclusive and applies only when given, so statusMin 1 with statusMax 1
        // keeps only Status 1, and statusMin 2 alone keeps Status 2 and above. A min greater than
        // its max returns no rows.
        return query
            .WhereIf(remindConfigId.HasValue, e => e.RemindConfigId == remindConfigId)
            .WhereIf(remindTimeMin.HasValue, e => e.RemindTime >= remindTimeMin.Value)
            .WhereIf(remindTimeMax.HasValue, e => e.RemindTime <= remindTimeMax.Value)
            .WhereIf(typeMin.HasValue, e => e.Type >= typeMin.Value)
            .WhereIf(typeMax.HasValue, e => e.Type <= typeMax.Value)
            .WhereIf(userId.HasValue, e => e.UserId == userId)
            .WhereIf(statusMin.HasValue, e => e.Status >= statusMin.Value)
            .WhereIf(statusMax.HasValue, e => e.Status <= statusMax.Value)
            .WhereIf(resultMin.HasValue, e => e.Result >= resultMin.Value)
            .WhereIf(resultMax.HasValue, e => e.Result <= resultMax.Value);
    }
}
