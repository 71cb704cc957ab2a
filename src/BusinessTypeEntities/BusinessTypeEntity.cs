/*
 * Audited, soft-deletable business type stored per tenant (a null TenantId means the host), with a
 * name, a key and a description.
 */
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.Schedule.BusinessTypeEntities;

public class BusinessTypeEntity : FullAuditedEntity<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }
    public string Name { get; set; }
    public string Key { get; set; }
    public string Description { get; set; }
}
