/*
 * Drives the schedule reminder pipeline and checks what it records and sends. Create posts a
 * schedule, then sets its status straight through the repository. RunWorker swaps in a fixed clock
 * and invokes the worker's protected DoWorkAsync once. Reminds lists the recorded reminds in a
 * two-day window, and Sent polls the notification service's Sent list, which the fixture keeps
 * across tests. Each test places its schedules 40 to 60 days ahead, so each test's window holds
 * only its own schedules.
 */
using System.Reflection;
using Jalrinix.NotificationManagement.Notifications;
using Jalrinix.Schedule.ScheduleRemindConfigs;
using Jalrinix.Schedule.ScheduleReminds;
using Jalrinix.Schedule.Schedules;
using Jalrinix.Schedule.WorkItems;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Application.Dtos;
using Volo.Abp.BackgroundWorkers;
using Volo.Abp.Domain.Entities.Events.Distributed;
using Volo.Abp.EventBus.Distributed;
using Volo.Abp.Timing;
using Volo.Abp.Users;
using Xunit;
using static Jalrinix.Schedule.Tests.ScheduleApp;

namespace Jalrinix.Schedule.Tests;

public class ReminderTests : IClassFixture<ScheduleApp>
{
    private readonly ScheduleApp _app;

    public ReminderTests(ScheduleApp app)
    {
        _app = app;
    }

    private class TestClock : IClock
    {
        public DateTime Now { get; init; }
    }

    /// <summary>
    /// Creation over HTTP leaves the schedule NotStarted, so the status the test wants is written
    /// on the entity afterwards.
    /// </summary>
    private async Task<ScheduleDto> Create(Guid? user, string name, DateTime? planStart, string remindRule, ScheduleStatus status, string imei = null)
    {
        var schedule = await _app.Post<ScheduleDto>(user, "api/app/schedule",
            new ScheduleCreateDto { Name = name, Description = name, PlanStartTime = planStart, RemindRule = remindRule }, imei);
        using var scope = _app.Services.CreateScope();
        var repository = scope.ServiceProvider.GetRequiredService<IScheduleRepository>();
        var entity = await repository.GetAsync(schedule.Id);
        entity.Status = status;
        await repository.UpdateAsync(entity);
        return schedule;
    }

    /// <summary>
    /// The worker comes from the root provider and its Clock is replaced on that shared instance,
    /// so the time set here stays until the next call. DoWorkAsync is not public, so it is invoked
    /// through reflection with a context over a fresh scope.
    /// </summary>
    private async Task RunWorker(DateTime now)
    {
        var worker = _app.Services.GetRequiredService<ScheduleRemindBackgroundWorker>();
        worker.Clock = new TestClock { Now = now };
        using var scope = _app.Services.CreateScope();
        await (Task)typeof(ScheduleRemindBackgroundWorker).GetMethod("DoWorkAsync", BindingFlags.NonPublic | BindingFlags.Instance)!
            .Invoke(worker, new object[] { new PeriodicBackgroundWorkerContext(scope.ServiceProvider) })!;
    }

    private Task<PagedResultDto<ScheduleRemindDto>> Reminds(DateTime day)
    {
        // The window runs from day to two days later, formatted with the s specifier as sortable
        // date-time text.
        return _app.Get<PagedResultDto<ScheduleRemindDto>>(Alice, $"api/app/schedule-remind?RemindTimeMin={day:s}&RemindTimeMax={day.AddDays(2):s}");
    }

    /// <summary>
    /// Polls at most 100 times 50 ms, about 5 seconds, until at least count items have been sent.
    /// It returns the list as it stands even when fewer arrived, so the caller's asserts report the
    /// shortfall.
    /// </summary>
    private async Task<List<object>> Sent(int count)
    {
        var notifications = (NotificationAppService)_app.Services.GetRequiredService<INotificationAppService>();
        for (var i = 0; i < 100 && notifications.Sent.Count < count; i++)
        {
            await Task.Delay(50);
        }

        return notifications.Sent.ToList();
    }

    [Fact]
    public async Task Worker_records_a_remind_per_rule_and_enqueues_the_job_that_many_minutes_before_the_start()
    {
        var today = DateTime.Today.AddDays(40);
        await Create(Alice, "Standup", today.AddDays(1).AddHours(9), "30", ScheduleStatus.Pending);
        await Create(Alice, "Early flight", today.AddDays(1).AddMinutes(10), "1440", ScheduleStatus.Pending);

        await RunWorker(today.AddHours(12).AddMinutes(35));

        var reminds = (await Reminds(today)).Items;
        // Standup starts tomorrow at 09:00 with rule 30, so its remind is tomorrow at 08:30. Early
        // flight starts tomorrow at 00:10 with rule 1440, a full day, so its remind is today at
        // 00:10.
        Assert.Equal(new[] { today.AddMinutes(10), today.AddDays(1).AddHours(8).AddMinutes(30) }, reminds.Select(x => x.RemindTime).Order());
        // Every remind belongs to Alice and carries the type value 1 and the status value 1.
        Assert.All(reminds, x => Assert.Equal((Alice, 1, 1), (x.UserId, x.Type, x.Status)));
        // A message for Early flight must be sent when the worker runs.
        Assert.Contains(await Sent(1), x => x is SendMessageDto { Content: "日程【Early flight】即将开始" });
    }

    [Fact]
    public async Task Worker_skips_other_times_unpending_or_userless_schedules_and_non_numeric_rules()
    {
        var today = DateTime.Today.AddDays(50);
        var tomorrow = today.AddDays(1).AddHours(10);
        await Create(Alice, "Due", tomorrow, "5", ScheduleStatus.Pending);
        // Of these four schedules, only Due is Pending, has a user and a numeric rule; the other
        // three each break one of those conditions.
        await Create(Alice, "Not started", tomorrow, "5", ScheduleStatus.NotStarted);
        await Create(Alice, "Wordy rule", tomorrow, "soon", ScheduleStatus.Pending);
        await Create(null, "No user", tomorrow, "5", ScheduleStatus.Pending, "imei-nobody");

        await RunWorker(today.AddHours(12).AddMinutes(30));
        await RunWorker(today.AddHours(12).AddMinutes(41));
        Assert.Empty((await Reminds(today)).Items);

        await RunWorker(today.AddHours(12).AddMinutes(31));
        // The single remind is Due's: tomorrow at 10:00 minus 5 minutes.
        Assert.Equal(tomorrow.AddMinutes(-5), Assert.Single((await Reminds(today)).Items).RemindTime);
    }

    [Fact]
    public async Task Job_sends_the_message_and_the_system_notification_for_the_schedule()
    {
        var schedule = await Create(Alice, "Review", DateTime.Today.AddDays(60), "10", ScheduleStatus.Pending);
        var config = Assert.Single((await _app.Get<PagedResultDto<ScheduleRemindConfigDto>>(Alice, $"api/app/schedule-remind-config?ScheduleId={schedule.Id}")).Items);
        // Earlier tests may already have filled the shared Sent list, so only the items after this
        // count are examined.
        var before = (await Sent(0)).Count;

        using (var scope = _app.Services.CreateScope())
        {
            // The job is run directly with the schedule's one remind config; the worker is not
            // involved.
            await scope.ServiceProvider.GetRequiredService<ScheduleRemindBackgroundJob>()
                .ExecuteAsync(new ScheduleRemindBackgroundJobArgs { UserId = Alice, RemindConfigId = config.Id });
        }

        // The job sends two items, the message first and then the system notification.
        var sent = (await Sent(before + 2)).Skip(before).ToList();
        var message = Assert.IsType<SendMessageDto>(sent[0]);
        Assert.Equal(("日程【Review】即将开始", Alice, schedule.Id.ToString()), (message.Content, message.UserId, message.EntityId));
        Assert.Equal(new[] { "Realtime", "Sms" }, message.NotificationPushProviderNames);
        Assert.Equal("日程【Review】即将开始", Assert.IsType<CreateNotificationBodyDto>(sent[1]).Content);
    }

    [Fact]
    public async Task Registered_user_takes_over_the_pending_schedules_configs_and_work_items_of_its_device()
    {
        var pending = await Create(null, "Device plan", null, "20", ScheduleStatus.Pending, "imei-dave");
        // This schedule is NotStarted and has no remind rule; it must keep no user after the
        // takeover.
        var notStarted = await Create(null, "Device idea", null, null, ScheduleStatus.NotStarted, "imei-dave");
        var bus = _app.Services.GetRequiredService<IDistributedEventBus>();

        // Carol has no device in the fixture, so her update event changes nothing.
        await bus.PublishAsync(new EntityUpdatedEto<UserEto>(new UserEto { Id = Carol }));
        Assert.Null((await _app.Get<ScheduleDto>(Alice, $"api/app/schedule/{pending.Id}")).UserId);

        // Dave's device is imei-dave, so his update event assigns him the Pending schedule and its
        // remind config.
        await bus.PublishAsync(new EntityUpdatedEto<UserEto>(new UserEto { Id = Dave }));
        Assert.Equal(Dave, (await _app.Get<ScheduleDto>(Alice, $"api/app/schedule/{pending.Id}")).UserId);
        Assert.Null((await _app.Get<ScheduleDto>(Alice, $"api/app/schedule/{notStarted.Id}")).UserId);
        var config = Assert.Single((await _app.Get<PagedResultDto<ScheduleRemindConfigDto>>(Alice, $"api/app/schedule-remind-config?ScheduleId={pending.Id}")).Items);
        Assert.Equal(Dave, config.UserId);
        var workItems = (await _app.Get<PagedResultDto<WorkItemDto>>(Alice, "api/app/work-item?Imei=imei-dave")).Items;
        // Both schedules' work items move to Dave, not only the Pending one's.
        Assert.Equal(2, workItems.Count);
        Assert.All(workItems, x => Assert.Equal(Dave, x.UserId));
    }
}
