/*
 * Both Guid fields plus the inherited Guid Id.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.WorkItemParticipants;

public class WorkItemParticipantDto : EntityDto<Guid>
{
    public Guid WorkItemId { get; set; }
    public Guid UserId { get; set; }
}
