/*
 * Checks the schedule routes over HTTP through the shared ScheduleApp fixture: creation with its
 * children and one derived work item, reads, owner-only updates and deletes, detail views, the day
 * view over a plan-start range, the inbox of unplanned schedules, and device-only anonymous
 * schedules. Day gives midnight a number of days ahead, so tests that use distinct day offsets do
 * not see each other's schedules.
 */
using System.Net;
using Jalrinix.Schedule.Schedules;
using Jalrinix.Schedule.WorkItems;
using Volo.Abp.Application.Dtos;
using Xunit;
using static Jalrinix.Schedule.Tests.ScheduleApp;

namespace Jalrinix.Schedule.Tests;

public class ScheduleTests : IClassFixture<ScheduleApp>
{
    private readonly ScheduleApp _app;

    public ScheduleTests(ScheduleApp app)
    {
        _app = app;
    }

    private static DateTime Day(int days) => DateTime.Today.AddDays(days);

    private Task<ScheduleDto> Create(Guid? user, ScheduleCreateDto input, string imei = null)
    {
        return _app.Post<ScheduleDto>(user, "api/app/schedule", input, imei);
    }

    /// <summary>
    /// Lists owner's schedules whose plan start lies between min and max, as seen by user.
    /// </summary>
    private Task<PagedResultDto<ScheduleOutputDto>> DayView(Guid user, Guid owner, DateTime min, DateTime max)
    {
        return _app.Get<PagedResultDto<ScheduleOutputDto>>(user,
            $"api/app/schedule/schedule-for-day?UserId={owner}&PlanStartTimeMin={min:s}&PlanStartTimeMax={max:s}");
    }

    [Fact]
    public async Task Create_stores_the_schedule_its_children_and_one_work_item()
    {
        var file = Guid.NewGuid().ToString();
        var created = await Create(Alice, new ScheduleCreateDto
        {
            Description = "Quarterly planning with the team", Labels = new() { "work" }, FileToken = new() { file },
            ScheduleParticipantIds = new() { Bob }, PlanStartTime = Day(1).AddHours(9), RemindRule = "30"
        });

        // No name is given, so it comes from the description: its first 12 characters, Quarterly
        // pl.
        Assert.Equal("Quarterly pl", created.Name);
        // A schedule starts NotStarted even when a remind rule is given.
        Assert.Equal(ScheduleStatus.NotStarted, created.Status);
        Assert.Equal(Alice, created.UserId);
        var workItem = Assert.Single((await _app.Get<PagedResultDto<WorkItemOutputDto>>(Alice,
            $"api/app/work-item/work-items-by-schedule-id?ScheduleId={created.Id}")).Items);
        // The one work item copies the schedule's name, label, file and participant, and has the
        // business type suishouji.
        Assert.Equal(("Quarterly pl", "work", file, Bob, "suishouji"), (workItem.Name, Assert.Single(workItem.Labels),
            Assert.Single(workItem.FileToken), Assert.Single(workItem.ScheduleParticipantIds), workItem.BusinessType));
    }

    [Fact]
    public async Task Schedules_are_read_listed_updated_by_their_owner_and_deleted()
    {
        var created = await Create(Alice, new ScheduleCreateDto { Name = "Budget review", Description = "d", PlanStartTime = Day(2) });
        Assert.Equal("Budget review", (await _app.Get<ScheduleDto>(Alice, $"api/app/schedule/{created.Id}")).Name);
        var listed = await _app.Get<PagedResultDto<ScheduleDto>>(Alice, $"api/app/schedule?Name=Budget&UserId={Alice}&Status=0");
        Assert.Equal(created.Id, Assert.Single(listed.Items).Id);
        // Bob's delete is attempted and its status ignored; the update below still finds the
        // schedule.
        await _app.Status(HttpMethod.Delete, Bob, $"api/app/schedule/{created.Id}");

        var updated = await _app.Put<ScheduleDto>(Alice, $"api/app/schedule/{created.Id}", new ScheduleUpdateDto
        {
            Name = "Budget", Description = "d", UserId = Alice, Status = ScheduleStatus.Pending,
            PlanStartTime = Day(3), Labels = new() { "money" }
        });
        Assert.Equal(ScheduleStatus.Pending, updated.Status);
        var detail = await _app.Get<ScheduleOutputDto>(Alice, $"api/app/schedule/{created.Id}/schedule-by-id");
        // The detail view shows the updated start time and the label list replaced by money.
        Assert.Equal((Day(3), "money"), (detail.PlanStartTime, Assert.Single(detail.Labels)));

        Assert.Equal(HttpStatusCode.OK, await _app.Status(HttpMethod.Delete, Alice, $"api/app/schedule/{created.Id}"));
        Assert.Equal(HttpStatusCode.NotFound, await _app.Status(HttpMethod.Get, Alice, $"api/app/schedule/{created.Id}"));
    }

    [Fact]
    public async Task Detail_gives_the_user_name_times_remind_rule_and_business_names()
    {
        var created = await Create(Alice, new ScheduleCreateDto
        {
            Description = "Dentist", PlanStartTime = Day(4).AddHours(8), PlanEndTime = Day(4).AddHours(9), RemindRule = "15",
            Labels = new() { "health", "teeth" }, ScheduleParticipantIds = new() { Bob }
        });
        var url = $"api/app/schedule/{created.Id}/schedule-by-id";

        var detail = await _app.Get<ScheduleOutputDto>(Alice, url);
        Assert.Equal("Dentist", (await _app.Get<ScheduleOutputDto>(Bob, url)).Name);
        // Carol and anonymous callers get a successful response with an empty detail rather than
        // an error, while Bob, a participant, sees the name.
        Assert.Null((await _app.Get<ScheduleOutputDto>(Carol, url)).Name);
        Assert.Null((await _app.Get<ScheduleOutputDto>(null, url)).Name);

        Assert.Equal(("Alice", "15", Day(4).AddHours(8), Day(4).AddHours(9)), (detail.UserName, detail.RemindRule, detail.PlanStartTime, detail.PlanEndTime));
        Assert.Equal(new[] { "health", "teeth" }, detail.Labels.Order());
        Assert.Equal(created.Id, Assert.Single(detail.WorkItemOutputDtos).ScheduleId);
        var business = Assert.Single(detail.BusinessTypes);
        // The schedule has one business type, the default one, with its key and display name.
        Assert.Equal(("suishouji", "随手记"), (business.BusinessType, business.BusinessTypeName));
    }

    [Fact]
    public async Task Detail_of_a_device_schedule_without_owner_has_no_user_name()
    {
        var created = await Create(null, new ScheduleCreateDto { Description = "From a device only" }, "imei-detail");

        // The device header alone is enough to read the detail of a schedule with no owner.
        var detail = await _app.Get<ScheduleOutputDto>(null, $"api/app/schedule/{created.Id}/schedule-by-id", "imei-detail");

        Assert.Equal(("From a device only", null), (detail.Description, detail.UserName));
        Assert.Equal(created.Id, Assert.Single(detail.WorkItemOutputDtos).ScheduleId);
        Assert.Equal("随手记", Assert.Single(detail.BusinessTypes).BusinessTypeName);
    }

    [Fact]
    public async Task Day_view_gives_each_schedule_in_the_inclusive_range_once()
    {
        var files = new List<string> { Guid.NewGuid().ToString(), Guid.NewGuid().ToString() };
        var first = await Create(Alice, new ScheduleCreateDto
        {
            Description = "First", PlanStartTime = Day(10), Labels = new() { "a", "b" }, FileToken = files
        });
        var last = await Create(Alice, new ScheduleCreateDto { Description = "Last", PlanStartTime = Day(11) });
        // One second past the upper bound, so it must be left out, while Last, exactly on the
        // bound, is kept.
        await Create(Alice, new ScheduleCreateDto { Description = "Outside", PlanStartTime = Day(11).AddSeconds(1) });

        var view = await DayView(Alice, Alice, Day(10), Day(11));

        // First has two labels and two files; the count of 2 shows that those children do not
        // repeat it in the list.
        Assert.Equal(2, view.TotalCount);
        Assert.Equal(new[] { first.Id, last.Id }.Order(), view.Items.Select(x => x.Id).Order());
        var firstOutput = view.Items.Single(x => x.Id == first.Id);
        Assert.Equal(new[] { "a", "b" }, firstOutput.Labels.Order());
        Assert.Equal(files.Order(), firstOutput.FileToken.Order());
    }

    [Fact]
    public async Task Day_view_gives_nothing_to_a_caller_who_is_neither_owner_participant_nor_device()
    {
        await Create(Alice, new ScheduleCreateDto { Description = "Private", PlanStartTime = Day(20) });
        await Create(Alice, new ScheduleCreateDto { Description = "Shared", PlanStartTime = Day(21), ScheduleParticipantIds = new() { Dave } });

        Assert.Empty((await DayView(Carol, Alice, Day(20), Day(20).AddHours(1))).Items);
        // Dave is a participant of Shared, so he sees it in Alice's view; Carol has no link to
        // Private and sees nothing.
        Assert.Single((await DayView(Dave, Alice, Day(21), Day(21).AddHours(1))).Items);
    }

    [Fact]
    public async Task Inbox_gives_each_schedule_without_plan_start_once()
    {
        var inbox = await Create(Carol, new ScheduleCreateDto { Description = "Someday", Labels = new() { "x", "y" } });
        await Create(Carol, new ScheduleCreateDto { Description = "Planned", PlanStartTime = Day(30) });

        var view = await _app.Get<PagedResultDto<ScheduleOutputDto>>(Carol, $"api/app/schedule/schedule-for-plan-start-time-is-null?UserId={Carol}");

        // Two labels on the inbox schedule must still give one entry, and the planned schedule
        // stays out.
        Assert.Equal(1, view.TotalCount);
        Assert.Equal(inbox.Id, Assert.Single(view.Items).Id);
    }

    [Fact]
    public async Task Anonymous_create_keeps_the_device_takes_no_participants_and_lists_for_that_device()
    {
        // The participant Bob is sent, yet for an anonymous caller the participant list stays
        // empty.
        var created = await Create(null, new ScheduleCreateDto { Description = "Call", ScheduleParticipantIds = new() { Bob } }, "imei-anon");

        // Call is shorter than 12 characters, so the whole description becomes the name.
        Assert.Equal(("Call", null, "imei-anon"), (created.Name, created.UserId, created.Imei));
        // Without a token, the listing gives the schedules of the device in the header.
        var listed = await _app.Get<PagedResultDto<ScheduleDto>>(null, "api/app/schedule", "imei-anon");
        Assert.Equal(created.Id, Assert.Single(listed.Items).Id);
        var workItem = Assert.Single((await _app.Get<PagedResultDto<WorkItemOutputDto>>(null,
            $"api/app/work-item/work-items-by-schedule-id?ScheduleId={created.Id}", "imei-anon")).Items);
        Assert.Empty(workItem.ScheduleParticipantIds);
    }

    [Fact]
    public async Task Update_needs_sign_in_the_edit_permission_and_the_owner()
    {
        var created = await Create(Alice, new ScheduleCreateDto { Name = "Mine", Description = "d" });
        var input = new ScheduleUpdateDto { Name = "Taken", Description = "d", UserId = Carol };
        var url = $"api/app/schedule/{created.Id}";

        // No token gives 401 and Bob without Edit gives 403.
        Assert.Equal(HttpStatusCode.Unauthorized, await _app.Status(HttpMethod.Put, null, url, input));
        Assert.Equal(HttpStatusCode.Forbidden, await _app.Status(HttpMethod.Put, Bob, url, input));
        // Carol holds Edit but is not the owner, so her update succeeds without a body and changes
        // nothing, not even the owner she tries to set.
        Assert.Null(await _app.Put<ScheduleDto>(Carol, url, input));
        Assert.Equal(("Mine", Alice), ((await _app.Get<ScheduleDto>(Alice, url)).Name, (await _app.Get<ScheduleDto>(Alice, url)).UserId));
    }
}
