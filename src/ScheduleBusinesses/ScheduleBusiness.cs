/*
 * Tenant-scoped link from a schedule to a business record, given as a type string and an optional
 * id; the plain Entity base adds no audit fields.
 */
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.Schedule.ScheduleBusinesses;

public class ScheduleBusiness : Entity<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }
    public Guid ScheduleId { get; set; }
    public string BusinessType { get; set; }
    public Guid? BusinessId { get; set; }
}
