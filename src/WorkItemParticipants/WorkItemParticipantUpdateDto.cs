/*
 * Same two non-nullable Guids as the create shape.
 */
namespace Jalrinix.Schedule.WorkItemParticipants;

public class WorkItemParticipantUpdateDto
{
    public Guid WorkItemId { get; set; }
    public Guid UserId { get; set; }
}
