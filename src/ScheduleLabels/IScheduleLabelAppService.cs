/*
 * Application service contract that adds a collection of label strings to one schedule.
 */
using Volo.Abp.Application.Services;

namespace Jalrinix.Schedule.ScheduleLabels;

public interface IScheduleLabelAppService : IApplicationService
{
    Task AddScheduleLabelListAsync(Guid scheduleId, ICollection<string> labels);
}
