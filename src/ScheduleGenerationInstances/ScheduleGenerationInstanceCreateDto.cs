/*
 * Input for creating a generation instance for a schedule and cycle.
 */
namespace Jalrinix.Schedule.ScheduleGenerationInstances;

public class ScheduleGenerationInstanceCreateDto
{
    public Guid ScheduleId { get; set; }
    public Guid ScheduleCycleId { get; set; }
    public DateTime? CreateTime { get; set; }
}
