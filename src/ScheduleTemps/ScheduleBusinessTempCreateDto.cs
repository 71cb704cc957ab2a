/*
 * Input for linking a business record to a template.
 */
namespace Jalrinix.Schedule.ScheduleTemps;

public class ScheduleBusinessTempCreateDto
{
    public Guid ScheduleTempId { get; set; }
    public string BusinessType { get; set; }
    public Guid? BusinessId { get; set; }
}
