/*
 * Bundles a ScheduleEntity with single SchedulePlanning, ScheduleRemindConfig, ScheduleFile,
 * ScheduleLabel, ScheduleParticipant, WorkItem and ScheduleBusiness references. Each slot holds
 * one object rather than a list, and any of them stays null until assigned.
 */
using Jalrinix.Schedule.ScheduleBusinesses;
using Jalrinix.Schedule.ScheduleFiles;
using Jalrinix.Schedule.ScheduleLabels;
using Jalrinix.Schedule.ScheduleParticipants;
using Jalrinix.Schedule.SchedulePlannings;
using Jalrinix.Schedule.ScheduleRemindConfigs;
using Jalrinix.Schedule.WorkItems;

namespace Jalrinix.Schedule.Schedules;

public class ScheduleWithNavigationProperties
{
    public ScheduleEntity ScheduleEntity { get; set; }
    public SchedulePlanning SchedulePlanning { get; set; }
    public ScheduleRemindConfig ScheduleRemindConfig { get; set; }
    public ScheduleFile ScheduleFile { get; set; }
    public ScheduleLabel ScheduleLabel { get; set; }
    public ScheduleParticipant ScheduleParticipant { get; set; }
    public WorkItem WorkItem { get; set; }
    public ScheduleBusiness ScheduleBusiness { get; set; }
}
