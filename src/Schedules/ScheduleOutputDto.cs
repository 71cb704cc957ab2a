/*
 * Read shape for a schedule that puts the entity's fields (without Imei) next to a user name, file
 * tokens, labels, participant ids, work items as WorkItemOutputDto, planned and actual start and
 * end times, a remind rule and business entries. It declares Id itself instead of inheriting
 * EntityDto, and every list property starts null until assigned.
 */
using Jalrinix.Schedule.ScheduleBusinesses;
using Jalrinix.Schedule.WorkItems;

namespace Jalrinix.Schedule.Schedules;

public class ScheduleOutputDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public Guid? UserId { get; set; }
    public string UserName { get; set; }
    public DateTime? CreateTime { get; set; }
    public ScheduleStatus Status { get; set; }
    public int Priority { get; set; }
    public List<string> FileToken { get; set; }
    public List<string> Labels { get; set; }
    public List<Guid> ScheduleParticipantIds { get; set; }
    public List<WorkItemOutputDto> WorkItemOutputDtos { get; set; }
    public DateTime? PlanStartTime { get; set; }
    public DateTime? PlanEndTime { get; set; }
    public DateTime? ActualStartTime { get; set; }
    public DateTime? ActualEndTime { get; set; }
    public string RemindRule { get; set; }
    public List<ScheduleBusinessOutputDto> BusinessTypes { get; set; }
}
