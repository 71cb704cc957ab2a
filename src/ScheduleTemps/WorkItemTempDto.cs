/*
 * Output shape of a WorkItemTemp: the entity's five fields plus the Id from EntityDto<Guid>, with
 * no tenant data.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.ScheduleTemps;

public class WorkItemTempDto : EntityDto<Guid>
{
    public string Name { get; set; }
    public string Description { get; set; }
    public Guid ScheduleTempId { get; set; }
    public string BusinessType { get; set; }
    public Guid? BusinessId { get; set; }
}
