/*
 * A WorkItemTemp's five fields without an id; ScheduleTempId is a non-nullable Guid while
 * BusinessId may be null.
 */
namespace Jalrinix.Schedule.ScheduleTemps;

public class WorkItemTempCreateDto
{
    public string Name { get; set; }
    public string Description { get; set; }
    public Guid ScheduleTempId { get; set; }
    public string BusinessType { get; set; }
    public Guid? BusinessId { get; set; }
}
