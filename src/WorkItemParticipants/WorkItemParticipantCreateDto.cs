/*
 * Work item id and user id, both non-nullable, without an id.
 */
namespace Jalrinix.Schedule.WorkItemParticipants;

public class WorkItemParticipantCreateDto
{
    public Guid WorkItemId { get; set; }
    public Guid UserId { get; set; }
}
