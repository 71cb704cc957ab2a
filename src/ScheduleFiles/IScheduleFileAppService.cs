/*
 * Application service contract that attaches a collection of string file ids to one schedule.
 */
using Volo.Abp.Application.Services;

namespace Jalrinix.Schedule.ScheduleFiles;

public interface IScheduleFileAppService : IApplicationService
{
    Task AddScheduleFileListAsync(Guid scheduleId, ICollection<string> fileIds);
}
