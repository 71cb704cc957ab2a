/*
 * Multi-tenant, unaudited entity pairing a non-nullable WorkItemId with a non-nullable UserId.
 */
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.Schedule.WorkItemParticipants;

public class WorkItemParticipant : Entity<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }
    public Guid WorkItemId { get; set; }
    public Guid UserId { get; set; }
}
