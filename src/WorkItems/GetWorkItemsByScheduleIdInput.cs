/*
 * Wraps a single non-nullable schedule id; unlike the other inputs it has no paging or sorting.
 */
namespace Jalrinix.Schedule.WorkItems;

public class GetWorkItemsByScheduleIdInput
{
    public Guid ScheduleId { get; set; }
}
