/*
 * EF Core repository for files attached to schedules, with sorted, paged listing and a count
 * sharing one ApplyFilter that narrows by schedule and by file token.
 */
using System.Linq.Dynamic.Core;
using Jalrinix.Schedule.ScheduleFiles;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.Schedule.EntityFrameworkCore;

public class EfCoreScheduleFileRepository : EfCoreRepository<ScheduleDbContext, ScheduleFile, Guid>, IScheduleFileRepository
{
    public EfCoreScheduleFileRepository(ScheduleDbContext dbContext) : base(dbContext)
    {
    }

    public virtual async Task<List<ScheduleFile>> GetListAsync(
        string filterText = null,
        Guid? scheduleId = null,
        Guid? fileToken = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0)
    {
        var query = ApplyFilter(await GetQueryableAsync(), filterText, scheduleId, fileToken);
        // The default take of int.MaxValue with skip 0 returns all matches; sorting falls back to
        // Id when none is given.
        return await query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? "Id" : sorting).PageBy(skipCount, maxResultCount).ToListAsync();
    }

    public virtual async Task<long> GetCountAsync(
        string filterText = null,
        Guid? scheduleId = null,
        Guid? fileToken = null)
    {
        return await ApplyFilter(await GetQueryableAsync(), filterText, scheduleId, fileToken).LongCountAsync();
    }

    protected virtual IQueryable<ScheduleFile> ApplyFilter(
        IQueryable<ScheduleFile> query,
        string filterText,
        Guid? scheduleId,
        Guid? fileToken)
    {
        // Only the scheduleId and fileToken conditions narrow the result, each by exact match when
        // it has a value; with neither set, every file row is returned.
        return query
            .WhereIf(scheduleId.HasValue, e => e.ScheduleId == scheduleId)
            .WhereIf(fileToken.HasValue, e => e.FileToken == fileToken);
    }
}
