/*
 * Input for updating a participant link; fields match the create input.
 */
namespace Jalrinix.Schedule.ScheduleParticipants;

public class ScheduleParticipantUpdateDto
{
    public Guid UserId { get; set; }
    public Guid ScheduleId { get; set; }
}
