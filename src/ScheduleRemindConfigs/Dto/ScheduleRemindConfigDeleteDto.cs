/*
 * Carries a schedule id, rule text and an optional user id, with no entity Id.
 */
namespace Jalrinix.Schedule.ScheduleRemindConfigs.Dto;

public class ScheduleRemindConfigDeleteDto
{
    public Guid ScheduleId { get; set; }
    public string RemindRule { get; set; }
    public Guid? UserId { get; set; }
}
