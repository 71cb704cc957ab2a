namespace Jalrinix.Schedule.ScheduleReminds
{
    public static class ScheduleNitificationConsts
    {
        /// <summary>
        /// Message type value used to tag schedule messages.
        /// </summary>
        public const string ScheduleMessageType = "Schedule";

    }
}
