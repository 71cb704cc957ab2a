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
        var scheduleTemps = await query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? "Id" : sorting).PageBy(skipCount, maxResultCount).ToListAsync();
        var result = new List<ScheduleTempWithNavigationProperties>();
        foreach (var scheduleTemp in scheduleTemps)
        {
            result.Add(await GetNavigationPropertiesAsync(scheduleTemp));
        }

        return result;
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
        return await GetNavigationPropertiesAsync(await GetAsync(id));
    }

    protected virtual async Task<ScheduleTempWithNavigationProperties> GetNavigationPropertiesAsync(ScheduleTemp scheduleTemp)
    {
        return new ScheduleTempWithNavigationProperties
        {
            ScheduleTemp = scheduleTemp,
            ScheduleBusinessTemps = await DbContext.ScheduleBusinessTemps.Where(x => x.ScheduleTempId == scheduleTemp.Id).ToListAsync(),
            WorkItemTemps = await DbContext.WorkItemTemps.Where(x => x.ScheduleTempId == scheduleTemp.Id).ToListAsync()
        };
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
        return query
            .WhereIf(!string.IsNullOrWhiteSpace(filterText), e => e.Name.Contains(filterText) || e.Description.Contains(filterText))
            .WhereIf(!string.IsNullOrWhiteSpace(name), e => e.Name.Contains(name))
            .WhereIf(!string.IsNullOrWhiteSpace(description), e => e.Description.Contains(description))
            .WhereIf(userId.HasValue, e => e.UserId == userId)
            .WhereIf(createTimeMin.HasValue, e => e.CreateTime >= createTimeMin.Value)
            .WhereIf(createTimeMax.HasValue, e => e.CreateTime <= createTimeMax.Value);
    }
}
