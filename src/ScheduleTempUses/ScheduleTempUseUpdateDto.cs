/*
 * Input for updating a template use; fields match the create input.
 */
namespace Jalrinix.Schedule.ScheduleTempUses;

public class ScheduleTempUseUpdateDto
{
    public Guid ScheduleTempId { get; set; }
    public Guid ScheduleId { get; set; }
    public Guid? UserId { get; set; }
}
