/*
 * Tenant-scoped, fully audited link between a schedule and a file identified by a Guid token.
 */
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.MultiTenancy;

namespace Jalrinix.Schedule.ScheduleFiles;

public class ScheduleFile : FullAuditedEntity<Guid>, IMultiTenant
{
    public Guid? TenantId { get; set; }
    public Guid ScheduleId { get; set; }
    public Guid FileToken { get; set; }
}
