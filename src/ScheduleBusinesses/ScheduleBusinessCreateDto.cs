/*
 * Input for creating a schedule-business link; BusinessId may stay null.
 */
namespace Jalrinix.Schedule.ScheduleBusinesses;

public class ScheduleBusinessCreateDto
{
    public Guid ScheduleId { get; set; }
    public string BusinessType { get; set; }
    public Guid? BusinessId { get; set; }
}
