/*
 * DTO mirror of the grouping: one ScheduleTempDto plus two DTO lists, both null until assigned.
 */
namespace Jalrinix.Schedule.ScheduleTemps;

public class ScheduleTempWithNavigationPropertiesDto
{
    public ScheduleTempDto ScheduleTemp { get; set; }
    public List<ScheduleBusinessTempDto> ScheduleBusinessTemps { get; set; }
    public List<WorkItemTempDto> WorkItemTemps { get; set; }
}
