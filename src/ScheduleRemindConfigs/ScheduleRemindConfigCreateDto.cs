/*
 * Input for creating a reminder config; rule text, time and user are optional.
 */
namespace Jalrinix.Schedule.ScheduleRemindConfigs;

public class ScheduleRemindConfigCreateDto
{
    public Guid ScheduleId { get; set; }
    public string RemindRule { get; set; }
    public DateTime? CreateTime { get; set; }
    public Guid? UserId { get; set; }
}
