/*
 * Adds paired list and count queries over UserBusinessType to ABP's generic repository; both take
 * the same optional filters, and the list also takes sorting, a maxResultCount defaulting to
 * int.MaxValue and a skipCount defaulting to 0.
 */
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.Schedule.UserBusinessTypes;

public interface IUserBusinessTypeRepository : IRepository<UserBusinessType, Guid>
{
    Task<List<UserBusinessType>> GetListAsync(
        string filterText = null,
        string businessType = null,
        Guid? userId = null,
        int? frequencyMin = null,
        int? frequencyMax = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0);

    Task<long> GetCountAsync(
        string filterText = null,
        string businessType = null,
        Guid? userId = null,
        int? frequencyMin = null,
        int? frequencyMax = null);
}
