/*
 * Carries a business type name and an optional business id, the item shape that
 * AddScheduleBusinessListAsync accepts.
 */
namespace Jalrinix.Schedule.ScheduleBusinesses;

public class BusinessCreateDto
{
    public string BusinessType { get; set; }
    public Guid? BusinessId { get; set; }
}
