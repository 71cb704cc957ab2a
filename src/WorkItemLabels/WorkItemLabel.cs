/*
 * Multi-tenant, unaudited entity holding one label string for a non-nullable WorkItemId.
 */
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.Schedule.WorkItemLabels;

public class WorkItemLabel : Entity<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }
    public Guid WorkItemId { get; set; }
    public string Label { get; set; }
}
