/*
 * Input for adding one label to a schedule.
 */
namespace Jalrinix.Schedule.ScheduleLabels;

public class ScheduleLabelCreateDto
{
    public Guid ScheduleId { get; set; }
    public string Label { get; set; }
}
