/*
 * Input for updating a schedule-file link; fields match the create input.
 */
namespace Jalrinix.Schedule.ScheduleFiles;

public class ScheduleFileUpdateDto
{
    public Guid ScheduleId { get; set; }
    public Guid FileToken { get; set; }
}
