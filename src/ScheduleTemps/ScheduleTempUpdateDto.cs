/*
 * Carries the same four settable fields as the create shape and, likewise, no id.
 */
namespace Jalrinix.Schedule.ScheduleTemps;

public class ScheduleTempUpdateDto
{
    public string Name { get; set; }
    public string Description { get; set; }
    public Guid? UserId { get; set; }
    public DateTime? CreateTime { get; set; }
}
