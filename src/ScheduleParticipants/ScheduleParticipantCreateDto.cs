/*
 * Input for adding one user to a schedule.
 */
namespace Jalrinix.Schedule.ScheduleParticipants;

public class ScheduleParticipantCreateDto
{
    public Guid UserId { get; set; }
    public Guid ScheduleId { get; set; }
}
