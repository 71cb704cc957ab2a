/*
 * Input for a new schedule: ScheduleEntity's scalar fields except Imei, plus plan start and end
 * times, a remind rule, and lists of file tokens, labels, participant ids and BusinessCreateDto
 * entries that the entity itself does not store.
 */
using Jalrinix.Schedule.ScheduleBusinesses;

namespace Jalrinix.Schedule.Schedules;

public class ScheduleCreateDto
{
    public string Name { get; set; }
    public string Description { get; set; }
    public Guid? UserId { get; set; }
    public DateTime? CreateTime { get; set; }
    /// <summary>
    /// Non-nullable, so an unset status is NotStarted, the enum's zero value.
    /// </summary>
    public ScheduleStatus Status { get; set; }
    public int Priority { get; set; }
    public DateTime? PlanStartTime { get; set; }
    public DateTime? PlanEndTime { get; set; }
    public string RemindRule { get; set; }
    public List<string> FileToken { get; set; }
    public List<string> Labels { get; set; }
    public List<Guid> ScheduleParticipantIds { get; set; }
    public List<BusinessCreateDto> BusinessTypes { get; set; }
}
