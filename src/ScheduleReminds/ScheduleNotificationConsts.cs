/*
 * Holds the message type name that marks schedule notifications.
 */
namespace Jalrinix.Schedule.ScheduleReminds
{
    public static class ScheduleNotificationConsts
    {
        public const string ScheduleMessageType = "Schedule";

    }
}
