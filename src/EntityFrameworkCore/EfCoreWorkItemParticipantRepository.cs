/*
 * Lists and counts work-item participants by work item and user, with list and count built on the
 * same ApplyFilter so totals line up with the pages.
 */
using System.Linq.Dynamic.Core;
using Jalrinix.Schedule.WorkItemParticipants;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.Schedule.EntityFrameworkCore;

public class EfCoreWorkItemParticipantRepository : EfCoreRepository<ScheduleDbContext, WorkItemParticipant, Guid>, IWorkItemParticipantRepository
{
    public EfCoreWorkItemParticipantRepository(ScheduleDbContext dbContext) : base(dbContext)
    {
    }

    public virtual async Task<List<WorkItemParticipant>> GetListAsync(
        string filterText = null,
        Guid? workItemId = null,
        Guid? userId = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0)
    {
        var query = ApplyFilter(await GetQueryableAsync(), filterText, workItemId, userId);
        // The sort string defaults to Id. Paging applies after filtering, so skipCount skips
        // matching participants only.
        return await query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? "Id" : sorting).PageBy(skipCount, maxResultCount).ToListAsync();
    }

    public virtual async Task<long> GetCountAsync(
        string filterText = null,
        Guid? workItemId = null,
        Guid? userId = null)
    {
        return await ApplyFilter(await GetQueryableAsync(), filterText, workItemId, userId).LongCountAsync();
    }

    protected virtual IQueryable<WorkItemParticipant> ApplyFilter(
        IQueryable<WorkItemParticipant> query,
        string filterText,
        Guid? workItemId,
        Guid? userId)
    {
        // Both filters are exact id equality and each applies only when given; used together, they
        // find one user's participation in one work item.
        return query
            .WhereIf(workItemId.HasValue, e => e.WorkItemId == workItemId)
            .WhereIf(userId.HasValue, e => e.UserId == userId);
    }
}
