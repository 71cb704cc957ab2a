/*
 * Returned view of a template use: the Id from EntityDto plus the template, schedule and user.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.ScheduleTempUses;

public class ScheduleTempUseDto : EntityDto<Guid>
{
    public Guid ScheduleTempId { get; set; }
    public Guid ScheduleId { get; set; }
    public Guid? UserId { get; set; }
}
