/*
 * EF Core repository for schedule participants, listing and counting participants by user and
 * schedule through a shared ApplyFilter, with Dynamic LINQ sorting that defaults to Id and
 * skip/take paging.
 */
using System.Linq.Dynamic.Core;
using Jalrinix.Schedule.ScheduleParticipants;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.Schedule.EntityFrameworkCore;

public class EfCoreScheduleParticipantRepository : EfCoreRepository<ScheduleDbContext, ScheduleParticipant, Guid>, IScheduleParticipantRepository
{
    public EfCoreScheduleParticipantRepository(ScheduleDbContext dbContext) : base(dbContext)
    {
    }

    public virtual async Task<List<ScheduleParticipant>> GetListAsync(
        string filterText = null,
        Guid? userId = null,
        Guid? scheduleId = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0)
    {
        var query = ApplyFilter(await GetQueryableAsync(), filterText, userId, scheduleId);
        // With skipCount 0 and the default maxResultCount of int.MaxValue, all matching
        // participants come back in one list.
        return await query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? "Id" : sorting).PageBy(skipCount, maxResultCount).ToListAsync();
    }

    public virtual async Task<long> GetCountAsync(
        string filterText = null,
        Guid? userId = null,
        Guid? scheduleId = null)
    {
        return await ApplyFilter(await GetQueryableAsync(), filterText, userId, scheduleId).LongCountAsync();
    }

    protected virtual IQueryable<ScheduleParticipant> ApplyFilter(
        IQueryable<ScheduleParticipant> query,
        string filterText,
        Guid? userId,
        Guid? scheduleId)
    {
        // Only userId and scheduleId narrow the result, by exact match and only when given; with
        // both set, a row must match both.
        return query
            .WhereIf(userId.HasValue, e => e.UserId == userId)
            .WhereIf(scheduleId.HasValue, e => e.ScheduleId == scheduleId);
    }
}
