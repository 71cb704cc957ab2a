/*
 * Returned view of a template business link, with the Id from EntityDto.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.ScheduleTemps;

public class ScheduleBusinessTempDto : EntityDto<Guid>
{
    public Guid ScheduleTempId { get; set; }
    public string BusinessType { get; set; }
    public Guid? BusinessId { get; set; }
}
