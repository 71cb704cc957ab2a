/*
 * Input for updating a label; fields match the create input.
 */
namespace Jalrinix.Schedule.ScheduleLabels;

public class ScheduleLabelUpdateDto
{
    public Guid ScheduleId { get; set; }
    public string Label { get; set; }
}
