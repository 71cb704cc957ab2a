/*
 * Returned view of a schedule label, with the Id from EntityDto.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.ScheduleLabels;

public class ScheduleLabelDto : EntityDto<Guid>
{
    public Guid ScheduleId { get; set; }
    public string Label { get; set; }
}
