/*
 * Input for updating a reminder; fields match the create input.
 */
namespace Jalrinix.Schedule.ScheduleReminds;

public class ScheduleRemindUpdateDto
{
    public Guid RemindConfigId { get; set; }
    public DateTime RemindTime { get; set; }
    public int Type { get; set; }
    public Guid UserId { get; set; }
    public int Status { get; set; }
    public int Result { get; set; }
}
