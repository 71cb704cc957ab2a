/*
 * Input for creating a schedule cycle from cron text and a schedule id.
 */
namespace Jalrinix.Schedule.ScheduleCycles;

public class ScheduleCycleCreateDto
{
    public string Cron { get; set; }
    public DateTime? CreateTime { get; set; }
    public Guid? UserId { get; set; }
    public Guid ScheduleId { get; set; }
}
