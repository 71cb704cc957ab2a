/*
 * Paged, sorted query for reminders. It has optional Min and Max bounds on RemindTime and on the
 * Type, Status and Result integers, plus config and user filters.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.ScheduleReminds;

public class GetScheduleRemindsInput : PagedAndSortedResultRequestDto
{
    public string FilterText { get; set; }
    public Guid? RemindConfigId { get; set; }
    public DateTime? RemindTimeMin { get; set; }
    public DateTime? RemindTimeMax { get; set; }
    public int? TypeMin { get; set; }
    public int? TypeMax { get; set; }
    public Guid? UserId { get; set; }
    public int? StatusMin { get; set; }
    public int? StatusMax { get; set; }
    public int? ResultMin { get; set; }
    public int? ResultMax { get; set; }
}
