/*
 * Links a schedule template to a business record. It does not implement IMultiTenant, so ABP's
 * tenant filter does not apply.
 */
using Volo.Abp.Domain.Entities;

namespace Jalrinix.Schedule.ScheduleTemps;

public class ScheduleBusinessTemp : Entity<Guid>
{
    public Guid ScheduleTempId { get; set; }
    public string BusinessType { get; set; }
    public Guid? BusinessId { get; set; }
}
