/*
 * EF Core repository for business types. List and count both pass through ApplyFilter, so a page
 * and the reported total use the same conditions; listing then orders by a Dynamic LINQ sort
 * string, falling back to Id, and pages with skip and take. GetQueryableAsync applies ABP's data
 * filters, so soft-deleted rows and other tenants' rows are left out.
 */
using System.Linq.Dynamic.Core;
using Jalrinix.Schedule.BusinessTypeEntities;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.EntityFrameworkCore;

namespace Jalrinix.Schedule.EntityFrameworkCore;

public class EfCoreBusinessTypeEntityRepository : EfCoreRepository<ScheduleDbContext, BusinessTypeEntity, Guid>, IBusinessTypeEntityRepository
{
    public EfCoreBusinessTypeEntityRepository(ScheduleDbContext dbContext) : base(dbContext)
    {
    }

    public virtual async Task<List<BusinessTypeEntity>> GetListAsync(
        string filterText = null,
        string name = null,
        string key = null,
        string description = null,
        string sorting = null,
        int maxResultCount = int.MaxValue,
        int skipCount = 0)
    {
        var query = ApplyFilter(await GetQueryableAsync(), filterText, name, key, description);
        // The sort string is parsed at run time, for example "Name desc", and an unknown property
        // name throws; ordering before PageBy keeps pages consistent between calls.
        return await query.OrderBy(string.IsNullOrWhiteSpace(sorting) ? "Id" : sorting).PageBy(skipCount, maxResultCount).ToListAsync();
    }

    public virtual async Task<long> GetCountAsync(
        string filterText = null,
        string name = null,
        string key = null,
        string description = null)
    {
        return await ApplyFilter(await GetQueryableAsync(), filterText, name, key, description).LongCountAsync();
    }

    protected virtual IQueryable<BusinessTypeEntity> ApplyFilter(
        IQueryable<BusinessTypeEntity> query,
        string filterText,
        string name,
        string key,
        string description)
    {
        // Blank filters are skipped; filterText may match name, key or description, and the field
        // filters then narrow the set further with AND.
        return query
            .WhereIf(!string.IsNullOrWhiteSpace(filterText), e => e.Name.Contains(filterText) || e.Key.Contains(filterText) || e.Description.Contains(filterText))
            .WhereIf(!string.IsNullOrWhiteSpace(name), e => e.Name.Contains(name))
            .WhereIf(!string.IsNullOrWhiteSpace(key), e => e.Key.Contains(key))
            .WhereIf(!string.IsNullOrWhiteSpace(description), e => e.Description.Contains(description));
    }
}
