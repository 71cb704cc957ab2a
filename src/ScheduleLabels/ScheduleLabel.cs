/*
 * Tenant-scoped label text on a schedule; the plain Entity base carries no audit or soft-delete
 * fields.
 */
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.Schedule.ScheduleLabels;

public class ScheduleLabel : Entity<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }
    public Guid ScheduleId { get; set; }
    public string Label { get; set; }
}
