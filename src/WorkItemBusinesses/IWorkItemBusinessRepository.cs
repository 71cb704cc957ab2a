/*
 * Paired list and count queries over WorkItemBusiness with the same optional filters, all null by
 * default; the list adds sorting, maxResultCount defaulting to int.MaxValue and skipCount
 * defaulting to 0. BusinessExecId is not among the filters.
 */
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.Schedule.WorkItemBusinesses;

public interface IWorkItemBusinessRepository : IRepository<WorkItemBusiness, Guid>
{
    Task<List<WorkItemBusiness>> GetListAsync(
        string filterText = null,
        Guid? workItemId = null,
        string businessType = null,
        Guid? businessId = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0);

    Task<long> GetCountAsync(
        string filterText = null,
        Guid? workItemId = null,
        string businessType = null,
        Guid? businessId = null);
}
