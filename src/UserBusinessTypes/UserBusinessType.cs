/*
 * Multi-tenant ABP entity, not audited, recording a business type string, an optional user id and
 * an integer Frequency.
 */
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.Schedule.UserBusinessTypes;

public class UserBusinessType : Entity<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }
    public string BusinessType { get; set; }
    public Guid? UserId { get; set; }
    public int Frequency { get; set; }
}
