/*
 * Input for attaching one file token to a schedule.
 */
namespace Jalrinix.Schedule.ScheduleFiles;

public class ScheduleFileCreateDto
{
    public Guid ScheduleId { get; set; }
    public Guid FileToken { get; set; }
}
