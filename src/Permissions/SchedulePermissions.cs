/*
 * Holds constant permission names for schedules, each formed as Schedule.Schedules followed by the
 * action: create, edit or delete.
 */
namespace Jalrinix.Schedule.Permissions;

public static class SchedulePermissions
{
    public static class Schedules
    {
        public const string Create = "Schedule.Schedules.Create";
        public const string Edit = "Schedule.Schedules.Edit";
        public const string Delete = "Schedule.Schedules.Delete";
    }
}
