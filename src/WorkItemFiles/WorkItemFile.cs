/*
 * Fully audited, multi-tenant record pairing a non-nullable WorkItemId with a Guid FileToken.
 */
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.Schedule.WorkItemFiles;

public class WorkItemFile : FullAuditedEntity<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }
    public Guid WorkItemId { get; set; }
    public Guid FileToken { get; set; }
}
