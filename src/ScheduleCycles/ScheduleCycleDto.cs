/*
 * Returned view of a schedule cycle: the Id from EntityDto plus the entity's own fields, without
 * audit data.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.ScheduleCycles;

public class ScheduleCycleDto : EntityDto<Guid>
{
    public string Cron { get; set; }
    public DateTime? CreateTime { get; set; }
    public Guid? UserId { get; set; }
    public Guid ScheduleId { get; set; }
}
