/*
 * Input for a new work item: the entity's fields except Imei, lists of file tokens, labels and
 * participant ids, and one business type, business id and BusinessExecId matching
 * WorkItemBusiness's fields.
 */
namespace Jalrinix.Schedule.WorkItems;

public class WorkItemCreateDto
{
    public string Name { get; set; }
    public string Description { get; set; }
    public Guid? ScheduleId { get; set; }
    public bool IsCompleted { get; set; }
    public DateTime? CompletedTime { get; set; }
    public Guid? UserId { get; set; }
    public DateTime? CreateTime { get; set; }
    public List<string> FileToken { get; set; }
    public List<string> Labels { get; set; }
    public List<Guid> ScheduleParticipantIds { get; set; }
    public string BusinessType { get; set; }
    public Guid? BusinessId { get; set; }
    public Guid? BusinessExecId { get; set; }
}
