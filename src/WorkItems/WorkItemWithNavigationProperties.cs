/*
 * Groups a WorkItem with a ScheduleEntity and single WorkItemBusiness, WorkItemParticipant,
 * WorkItemFile and WorkItemLabel records; each slot is one object rather than a list, and any may
 * be null.
 */
using Jalrinix.Schedule.Schedules;
using Jalrinix.Schedule.WorkItemBusinesses;
using Jalrinix.Schedule.WorkItemFiles;
using Jalrinix.Schedule.WorkItemLabels;
using Jalrinix.Schedule.WorkItemParticipants;

namespace Jalrinix.Schedule.WorkItems;

public class WorkItemWithNavigationProperties
{
    public ScheduleEntity ScheduleEntity { get; set; }
    public WorkItem WorkItem { get; set; }
    public WorkItemBusiness WorkItemBusiness { get; set; }
    public WorkItemParticipant WorkItemParticipant { get; set; }
    public WorkItemFile WorkItemFile { get; set; }
    public WorkItemLabel WorkItemLabel { get; set; }
}
