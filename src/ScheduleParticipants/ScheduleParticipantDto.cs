/*
 * Returned view of a participant link, with the Id from EntityDto.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.ScheduleParticipants;

public class ScheduleParticipantDto : EntityDto<Guid>
{
    public Guid UserId { get; set; }
    public Guid ScheduleId { get; set; }
}
