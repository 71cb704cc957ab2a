/*
 * WorkItem's own fields, Imei included, plus the inherited Id; tenant and audit fields are left
 * out.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.WorkItems;

public class WorkItemDto : EntityDto<Guid>
{
    public string Name { get; set; }
    public string Description { get; set; }
    public Guid? ScheduleId { get; set; }
    public bool IsCompleted { get; set; }
    public DateTime? CompletedTime { get; set; }
    public Guid? UserId { get; set; }
    public string Imei { get; set; }
    public DateTime? CreateTime { get; set; }
}
