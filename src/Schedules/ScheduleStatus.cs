/*
 * Two states with explicit values; NotStarted is 0, the default for an unset ScheduleStatus.
 */
namespace Jalrinix.Schedule.Schedules;

public enum ScheduleStatus
{
    NotStarted = 0,
    Pending = 1
}
