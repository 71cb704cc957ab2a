/*
 * Input for updating a schedule-business link, with the same fields as the create input.
 */
namespace Jalrinix.Schedule.ScheduleBusinesses;

public class ScheduleBusinessUpdateDto
{
    public Guid ScheduleId { get; set; }
    public string BusinessType { get; set; }
    public Guid? BusinessId { get; set; }
}
