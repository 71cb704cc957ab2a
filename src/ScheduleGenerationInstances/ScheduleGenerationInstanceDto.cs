/*
 * Returned view of a generation instance: the Id from EntityDto plus the schedule, the cycle and
 * the time.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.ScheduleGenerationInstances;

public class ScheduleGenerationInstanceDto : EntityDto<Guid>
{
    public Guid ScheduleId { get; set; }
    public Guid ScheduleCycleId { get; set; }
    public DateTime? CreateTime { get; set; }
}
