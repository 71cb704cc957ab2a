/*
 * Business-type repository contract that adds filtered, sorted, paged listing and a count taking
 * the same filters; with the default arguments (no filters, skip 0, take int.MaxValue) a call
 * covers every row.
 */
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.Schedule.BusinessTypeEntities;

public interface IBusinessTypeEntityRepository : IRepository<BusinessTypeEntity, Guid>
{
    Task<List<BusinessTypeEntity>> GetListAsync(
        string filterText = null,
        string name = null,
        string key = null,
        string description = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0);

    Task<long> GetCountAsync(
        string filterText = null,
        string name = null,
        string key = null,
        string description = null);
}
