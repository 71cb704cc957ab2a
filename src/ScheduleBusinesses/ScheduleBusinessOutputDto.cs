/*
 * Slim output of a link that has no Id or ScheduleId but adds BusinessTypeName.
 */
namespace Jalrinix.Schedule.ScheduleBusinesses;

public class ScheduleBusinessOutputDto
{
    public string BusinessType { get; set; }
    public string BusinessTypeName { get; set; }
    public Guid? BusinessId { get; set; }
}
