/*
 * Fully audited, multi-tenant entity linking a non-nullable WorkItemId to a business type string,
 * an optional business id and an optional BusinessExecId.
 */
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.Schedule.WorkItemBusinesses;

public class WorkItemBusiness : FullAuditedEntity<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }
    public Guid WorkItemId { get; set; }
    public string BusinessType { get; set; }
    public Guid? BusinessId { get; set; }
    public Guid? BusinessExecId { get; set; }

    public WorkItemBusiness()
    {
    }

    /// <summary>
    /// Passes id to the base key and copies the four link fields; TenantId is not set here.
    /// </summary>
    public WorkItemBusiness(Guid id, Guid workItemId, string businessType, Guid? businessId, Guid? businessExecId) : base(id)
    {
        WorkItemId = workItemId;
        BusinessType = businessType;
        BusinessId = businessId;
        BusinessExecId = businessExecId;
    }
}
