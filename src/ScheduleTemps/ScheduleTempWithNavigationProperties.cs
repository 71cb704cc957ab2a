/*
 * Groups one ScheduleTemp with a list of ScheduleBusinessTemp and a list of WorkItemTemp; neither
 * list is initialised, so both start null.
 */
namespace Jalrinix.Schedule.ScheduleTemps;

public class ScheduleTempWithNavigationProperties
{
    public ScheduleTemp ScheduleTemp { get; set; }
    public List<ScheduleBusinessTemp> ScheduleBusinessTemps { get; set; }
    public List<WorkItemTemp> WorkItemTemps { get; set; }
}
