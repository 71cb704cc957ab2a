/*
 * Same four fields as the create and update shapes, plus the Guid Id inherited from ABP's
 * EntityDto.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.ScheduleTemps;

public class ScheduleTempDto : EntityDto<Guid>
{
    public string Name { get; set; }
    public string Description { get; set; }
    public Guid? UserId { get; set; }
    public DateTime? CreateTime { get; set; }
}
