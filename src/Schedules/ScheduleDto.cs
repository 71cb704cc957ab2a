/*
 * Output shape matching ScheduleEntity's own fields plus the Id from EntityDto<Guid>; tenant and
 * audit fields are left out.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.Schedules;

public class ScheduleDto : EntityDto<Guid>
{
    public string Name { get; set; }
    public string Description { get; set; }
    public Guid? UserId { get; set; }
    public string Imei { get; set; }
    public DateTime? CreateTime { get; set; }
    public ScheduleStatus Status { get; set; }
    public int Priority { get; set; }
}
