/*
 * Extends the generic ABP repository for ScheduleBusiness with filtered list and count queries;
 * the defaults of skipCount 0 and maxResultCount int.MaxValue return every match unpaged.
 */
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.Schedule.ScheduleBusinesses;

public interface IScheduleBusinessRepository : IRepository<ScheduleBusiness, Guid>
{
    Task<List<ScheduleBusiness>> GetListAsync(
        string filterText = null,
        Guid? scheduleId = null,
        string businessType = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0);

    Task<long> GetCountAsync(
        string filterText = null,
        Guid? scheduleId = null,
        string businessType = null);
}
