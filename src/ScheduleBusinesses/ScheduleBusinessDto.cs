/*
 * Returned view of a schedule-business link: the Id from EntityDto, plus a BusinessTypeName that
 * the entity itself does not store.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.ScheduleBusinesses;

public class ScheduleBusinessDto : EntityDto<Guid>
{
    public Guid ScheduleId { get; set; }
    public string BusinessType { get; set; }
    public Guid? BusinessId { get; set; }
    public string BusinessTypeName { get; set; }
}
