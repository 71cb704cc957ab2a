/*
 * Input for updating a template business link; fields match the create input.
 */
namespace Jalrinix.Schedule.ScheduleTemps;

public class ScheduleBusinessTempUpdateDto
{
    public Guid ScheduleTempId { get; set; }
    public string BusinessType { get; set; }
    public Guid? BusinessId { get; set; }
}
