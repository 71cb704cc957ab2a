/*
 * Paged, sorted query for generation instances, filterable by schedule, by cycle and by a
 * CreateTime range given by the Min and Max pair.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.ScheduleGenerationInstances;

public class GetScheduleGenerationInstancesInput : PagedAndSortedResultRequestDto
{
    public string FilterText { get; set; }
    public Guid? ScheduleId { get; set; }
    public Guid? ScheduleCycleId { get; set; }
    public DateTime? CreateTimeMin { get; set; }
    public DateTime? CreateTimeMax { get; set; }
}
