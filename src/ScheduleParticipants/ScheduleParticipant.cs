/*
 * Tenant-scoped pairing of a user with a schedule, without audit fields.
 */
using Volo.Abp.Domain.Entities;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.Schedule.ScheduleParticipants;

public class ScheduleParticipant : Entity<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }
    public Guid UserId { get; set; }
    public Guid ScheduleId { get; set; }
}
