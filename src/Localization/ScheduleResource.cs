/*
 * Declares an empty class with no members, so only the type itself can be referred to.
 */
namespace Jalrinix.Schedule.Localization;

public class ScheduleResource
{
}
