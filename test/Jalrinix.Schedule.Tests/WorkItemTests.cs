/*
 * Integration tests drive the work-item HTTP endpoints through a shared ScheduleApp fixture,
 * acting as a named user or anonymously. Each test posts work items, sometimes after a schedule,
 * then reads back the item, its business links, its participants or the schedule listing to check
 * what the service stored. xUnit shares one fixture instance across the class, so each test makes
 * fresh records and looks them up by their own ids or unique values rather than assuming an empty
 * store.
 */
using System.Net;
using Jalrinix.Schedule.Schedules;
using Jalrinix.Schedule.WorkItemBusinesses;
using Jalrinix.Schedule.WorkItemParticipants;
using Jalrinix.Schedule.WorkItems;
using Volo.Abp.Application.Dtos;
using Xunit;
using static Jalrinix.Schedule.Tests.ScheduleApp;

namespace Jalrinix.Schedule.Tests;

public class WorkItemTests : IClassFixture<ScheduleApp>
{
    private readonly ScheduleApp _app;

    public WorkItemTests(ScheduleApp app)
    {
        _app = app;
    }

    /// <summary>
    /// Lists the business links stored for one work item, always read as Alice.
    /// </summary>
    private Task<PagedResultDto<WorkItemBusinessDto>> Businesses(Guid workItemId)
    {
        return _app.Get<PagedResultDto<WorkItemBusinessDto>>(Alice, $"api/app/work-item-business?WorkItemId={workItemId}");
    }

    [Fact]
    public async Task Work_items_are_created_read_listed_updated_and_deleted()
    {
        var created = await _app.Post<WorkItemDto>(Alice, "api/app/work-item",
            new WorkItemCreateDto { Description = "Buy a new keyboard", Labels = new() { "shop" } });
        var url = $"api/app/work-item/{created.Id}";
        await _app.Status(HttpMethod.Delete, null, url);

        // With no Name given, the name is cut from the description: "Buy a new keyboard" becomes
        // its first 12 characters, "Buy a new ke".
        Assert.Equal(("Buy a new ke", Alice), (created.Name, created.UserId));
        Assert.Equal(created.Id, (await _app.Get<WorkItemDto>(Alice, url)).Id);
        // No BusinessType was sent, so exactly one link is expected, carrying the default type
        // "suishouji".
        Assert.Equal("suishouji", Assert.Single((await Businesses(created.Id)).Items).BusinessType);
        var listed = await _app.Get<PagedResultDto<WorkItemDto>>(Alice, $"api/app/work-item?Name=Buy a new&UserId={Alice}");
        Assert.Equal(created.Id, Assert.Single(listed.Items).Id);
        var updated = await _app.Put<WorkItemDto>(Alice, url, new WorkItemUpdateDto { Name = "Keyboard", UserId = Alice, IsCompleted = true });
        Assert.Equal(("Keyboard", true), (updated.Name, updated.IsCompleted));
        Assert.Equal(HttpStatusCode.OK, await _app.Status(HttpMethod.Delete, Alice, url));
        Assert.Equal(HttpStatusCode.NotFound, await _app.Status(HttpMethod.Get, Alice, url));
    }

    [Fact]
    public async Task Create_links_the_given_business_and_takes_participants_only_when_signed_in()
    {
        var businessId = Guid.NewGuid();
        var signedIn = await _app.Post<WorkItemDto>(Alice, "api/app/work-item", new WorkItemCreateDto
        {
            Name = "Follow up", BusinessType = "crm", BusinessId = businessId, ScheduleParticipantIds = new() { Bob }
        });
        // Posted with no user and with "imei-w" as the extra argument, which the listing below
        // finds again by its Imei value.
        var anonymous = await _app.Post<WorkItemDto>(null, "api/app/work-item",
            new WorkItemCreateDto { Name = "Device note", ScheduleParticipantIds = new() { Bob } }, "imei-w");

        var business = Assert.Single((await Businesses(signedIn.Id)).Items);
        Assert.Equal(("crm", businessId), (business.BusinessType, business.BusinessId));
        Assert.Single((await _app.Get<PagedResultDto<WorkItemParticipantDto>>(Alice, $"api/app/work-item-participant?WorkItemId={signedIn.Id}")).Items);
        // The anonymous item keeps no participants, though Bob was sent, while the signed-in item
        // above keeps its one.
        Assert.Empty((await _app.Get<PagedResultDto<WorkItemParticipantDto>>(Alice, $"api/app/work-item-participant?WorkItemId={anonymous.Id}")).Items);
        Assert.Equal("imei-w", Assert.Single((await _app.Get<PagedResultDto<WorkItemDto>>(Alice, "api/app/work-item?Imei=imei-w")).Items).Imei);
    }

    [Fact]
    public async Task Update_by_another_user_returns_nothing_and_changes_nothing()
    {
        var created = await _app.Post<WorkItemDto>(Alice, "api/app/work-item", new WorkItemCreateDto { Name = "Alice's" });
        var url = $"api/app/work-item/{created.Id}";

        // Another user's update yields a null body rather than a failure, and the read below shows
        // Alice's name unchanged.
        Assert.Null(await _app.Put<WorkItemDto>(Bob, url, new WorkItemUpdateDto { Name = "Bob's", UserId = Bob }));
        Assert.Equal("Alice's", (await _app.Get<WorkItemDto>(Alice, url)).Name);
    }

    [Fact]
    public async Task Work_items_of_a_schedule_come_once_each_with_their_children()
    {
        var files = new List<string> { Guid.NewGuid().ToString(), Guid.NewGuid().ToString() };
        var schedule = await _app.Post<ScheduleDto>(Alice, "api/app/schedule", new ScheduleCreateDto
        {
            Description = "Trip", Labels = new() { "a", "b", "c" }, FileToken = files, ScheduleParticipantIds = new() { Bob, Dave }
        });
        await _app.Post<WorkItemDto>(Alice, "api/app/work-item", new WorkItemCreateDto { Name = "Pack", ScheduleId = schedule.Id });

        var result = await _app.Get<PagedResultDto<WorkItemOutputDto>>(Alice, $"api/app/work-item/work-items-by-schedule-id?ScheduleId={schedule.Id}");

        // The schedule "Trip" and its work item "Pack" each come back once, giving two entries in
        // total.
        Assert.Equal(2, result.TotalCount);
        var trip = result.Items.Single(x => x.Name == "Trip");
        // Trip's children come along: its owner's name, 3 labels and 2 file tokens.
        Assert.Equal(("Alice", 3, 2), (trip.UserName, trip.Labels.Count, trip.FileToken.Count));
        // Both sides are sorted, so the order in which participants are returned does not matter.
        Assert.Equal(new[] { Bob, Dave }.Order(), trip.ScheduleParticipantIds.Order());
        Assert.Equal("suishouji", result.Items.Single(x => x.Name == "Pack").BusinessType);
    }
}
