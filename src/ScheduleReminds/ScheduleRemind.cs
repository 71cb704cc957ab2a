/*
 * Tenant-scoped, fully audited reminder for one user under a reminder config. The time is
 * required, and Type, Status and Result are stored as plain integers.
 */
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.Schedule.ScheduleReminds;

public class ScheduleRemind : FullAuditedEntity<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }
    public Guid RemindConfigId { get; set; }
    public DateTime RemindTime { get; set; }
    public int Type { get; set; }
    public Guid UserId { get; set; }
    public int Status { get; set; }
    public int Result { get; set; }

    /// <summary>
    /// Leaves every field at its default: a Guid.Empty config and user, DateTime.MinValue, zeros
    /// and a null tenant.
    /// </summary>
    public ScheduleRemind()
    {
    }

    /// <summary>
    /// Passes id to the base and copies each argument. Unlike the constructors of SchedulePlanning
    /// and ScheduleRemindConfig, it also sets TenantId from its last argument.
    /// </summary>
    public ScheduleRemind(Guid id, Guid remindConfigId, DateTime remindTime, int type, Guid userId, int status, int result, Guid? tenantId) : base(id)
    {
        RemindConfigId = remindConfigId;
        RemindTime = remindTime;
        Type = type;
        UserId = userId;
        Status = status;
        Result = result;
        TenantId = tenantId;
    }
}
