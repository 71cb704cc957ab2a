/*
 * Returned view of a schedule-file link, with the Id from EntityDto.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.ScheduleFiles;

public class ScheduleFileDto : EntityDto<Guid>
{
    public Guid ScheduleId { get; set; }
    public Guid FileToken { get; set; }
}
