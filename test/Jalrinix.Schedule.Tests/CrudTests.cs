/*
 * HTTP tests that call the app services' routes through the ScheduleApp fixture's clients, as the
 * fixture's users. They check the CRUD round trip, the status codes for missing sign-in and
 * permissions, paging and counting of added lists, deletion of remind configs by rule and by
 * owner, templates with their child templates, and the sample endpoint. All tests in the class
 * share one fixture and so one database, so each test either uses fresh ids or values that no
 * other row uses.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Nodes;
using Jalrinix.Schedule.Samples;
using Jalrinix.Schedule.ScheduleLabels;
using Jalrinix.Schedule.ScheduleRemindConfigs;
using Jalrinix.Schedule.Schedules;
using Jalrinix.Schedule.ScheduleTemps;
using Jalrinix.Schedule.Shared;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Application.Dtos;
using Xunit;
using static Jalrinix.Schedule.Tests.ScheduleApp;

namespace Jalrinix.Schedule.Tests;

public class CrudTests : IClassFixture<ScheduleApp>
{
    /// <summary>
    /// JSON members of a parent schedule and work item, put into every create and update body. The
    /// theory's services hang off either parent, so one body with both ids fits them all.
    /// </summary>
    private const string Parent = "\"scheduleId\":\"5c4ed01e-0000-4000-8000-000000000001\",\"workItemId\":\"3e7e0000-0000-4000-8000-000000000001\"";
    private readonly ScheduleApp _app;

    public CrudTests(ScheduleApp app)
    {
        _app = app;
    }

    /// <summary>
    /// Each row gives a route segment, one field, a value to create with and a value to update to.
    /// The list is then filtered by that field with the updated value, so every value is distinct
    /// across rows and tests. This keeps the Single below from counting another row's item.
    /// </summary>
    [Theory]
    [InlineData("schedule-cycle", "cron", "0 8 * * *", "0 9 * * *")]
    [InlineData("schedule-file", "fileToken", "f1000000-0000-4000-8000-000000000001", "f2000000-0000-4000-8000-000000000002")]
    [InlineData("schedule-generation-instance", "scheduleCycleId", "c1000000-0000-4000-8000-000000000001", "c2000000-0000-4000-8000-000000000002")]
    [InlineData("schedule-label", "label", "red", "blue")]
    [InlineData("schedule-participant", "userId", "e1000000-0000-4000-8000-000000000001", "e2000000-0000-4000-8000-000000000002")]
    [InlineData("schedule-planning", "planEndTime", "2031-01-01T08:00:00", "2031-01-02T09:00:00")]
    [InlineData("schedule-remind-config", "remindRule", "15", "45")]
    [InlineData("schedule-remind", "remindConfigId", "a1000000-0000-4000-8000-000000000001", "a2000000-0000-4000-8000-000000000002")]
    [InlineData("work-item-business", "businessType", "crm", "erp")]
    [InlineData("work-item-file", "fileToken", "f3000000-0000-4000-8000-000000000003", "f4000000-0000-4000-8000-000000000004")]
    [InlineData("work-item-label", "label", "green", "yellow")]
    [InlineData("work-item-participant", "userId", "e3000000-0000-4000-8000-000000000003", "e4000000-0000-4000-8000-000000000004")]
    public async Task Service_creates_reads_lists_by_its_filter_updates_and_deletes(string service, string field, string created, string updated)
    {
        var client = _app.Client(Alice);
        // For example, the field label and the value red give
        // {"scheduleId":"…","workItemId":"…","label":"red"}. Only the parent ids and the one field
        // are sent.
        JsonNode Body(string value) => JsonNode.Parse($"{{{Parent},\"{field}\":\"{value}\"}}");
        var item = await Read(await client.PostAsJsonAsync($"api/app/{service}", Body(created)));
        var id = item["id"]!.GetValue<Guid>();
        var url = $"api/app/{service}/{id}";

        // Compared as text, so the response must give the value back in the same form as it was
        // sent, the date of the planning row included.
        Assert.Equal(created, (await Read(await client.GetAsync(url)))[field]!.GetValue<string>());
        Assert.Equal(updated, (await Read(await client.PutAsJsonAsync(url, Body(updated))))[field]!.GetValue<string>());
        // The planning service filters its end time by a range, so its lower bound PlanEndTimeMin
        // stands in for the field. Every other field is used as its own query parameter name.
        var filter = field == "planEndTime" ? "PlanEndTimeMin" : field;
        // Escaping keeps the colons of the date value intact in the query string.
        var list = await Read(await client.GetAsync($"api/app/{service}?{filter}={Uri.EscapeDataString(updated)}"));
        Assert.Equal(id, list["items"]!.AsArray().Single()!["id"]!.GetValue<Guid>());
        Assert.Equal(HttpStatusCode.OK, (await client.DeleteAsync(url)).StatusCode);
        // The read after the delete must give 404, so the delete really removed the row.
        Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync(url)).StatusCode);
    }

    /// <summary>
    /// Turns any non-success status into an HttpRequestException before parsing, so a failed call
    /// shows its status and not a JSON error.
    /// </summary>
    private static async Task<JsonNode> Read(HttpResponseMessage response)
    {
        response.EnsureSuccessStatusCode();
        return JsonNode.Parse(await response.Content.ReadAsStringAsync())!;
    }

    [Fact]
    public async Task Services_that_ask_for_permissions_refuse_callers_without_them()
    {
        var labels = "api/app/work-item-label";
        // No token gives 401 and a signed-in user without the permission gives 403; Bob holds no
        // permissions in the fixture.
        Assert.Equal(HttpStatusCode.Unauthorized, await _app.Status(HttpMethod.Get, null, labels));
        Assert.Equal(HttpStatusCode.Forbidden, await _app.Status(HttpMethod.Get, Bob, labels));
        Assert.Equal(HttpStatusCode.Forbidden, await _app.Status(HttpMethod.Post, Carol, "api/app/schedule-remind-config",
            new ScheduleRemindConfigCreateDto { ScheduleId = Guid.NewGuid(), RemindRule = "5" }));
        // An anonymous read of an unknown schedule cycle gives 404 and not 401, so that route
        // answers without asking for sign-in.
        Assert.Equal(HttpStatusCode.NotFound, await _app.Status(HttpMethod.Get, null, $"api/app/schedule-cycle/{Guid.NewGuid()}"));
        Assert.Equal(HttpStatusCode.Unauthorized, await _app.Status(HttpMethod.Post, null, "api/app/schedule-planning", new { scheduleId = Guid.NewGuid() }));
        Assert.Equal(HttpStatusCode.Forbidden, await _app.Status(HttpMethod.Delete, Bob, $"api/app/schedule-planning/{Guid.NewGuid()}"));
        // Carol holds Schedule.WorkItems, yet each of these list-adding routes for a work item's
        // files, labels and participants still refuses her.
        foreach (var list in new[] { "work-item-file/work-item-file-list", "work-item-label/work-item-label-list", "work-item-participant/work-item-participant-list" })
        {
            // The body is a JSON array of one new id, the form these list-adding routes take.
            Assert.Equal(HttpStatusCode.Forbidden, await _app.Status(HttpMethod.Post, Carol, $"api/app/{list}?workItemId={Guid.NewGuid()}", new[] { Guid.NewGuid() }));
        }
    }

    [Fact]
    public async Task Adding_a_list_adds_each_new_item_once_and_lists_page_while_counting_all()
    {
        // A fresh schedule id keeps the labels of other tests out of the count.
        var scheduleId = Guid.NewGuid();
        var client = _app.Client(Alice);
        await client.PostAsJsonAsync($"api/app/schedule-label/schedule-label-list?scheduleId={scheduleId}", new[] { "a", "b" });
        // Adding b, c after a, b must store b only once, so the schedule has the labels a, b and
        // c. The statuses of these posts are not checked.
        await client.PostAsJsonAsync($"api/app/schedule-label/schedule-label-list?scheduleId={scheduleId}", new[] { "b", "c" });

        var page = await _app.Get<PagedResultDto<ScheduleLabelDto>>(Alice,
            $"api/app/schedule-label?ScheduleId={scheduleId}&MaxResultCount=2&SkipCount=1&Sorting=Label");

        // With 3 labels sorted as a, b, c, SkipCount 1 and MaxResultCount 2 give b and c, while
        // TotalCount still counts all 3.
        Assert.Equal(3, page.TotalCount);
        Assert.Equal(new[] { "b", "c" }, page.Items.Select(x => x.Label));
    }

    [Fact]
    public async Task Deleting_remind_configs_by_rule_removes_the_callers_configs_of_that_rule()
    {
        // Creating a schedule with RemindRule 30 also creates a remind config of rule 30; the
        // second post adds a config of rule 60.
        var schedule = await _app.Post<ScheduleDto>(Alice, "api/app/schedule", new ScheduleCreateDto { Description = "Gym", RemindRule = "30" });
        await _app.Post<ScheduleRemindConfigDto>(Alice, "api/app/schedule-remind-config",
            new ScheduleRemindConfigCreateDto { ScheduleId = schedule.Id, RemindRule = "60" });
        var url = $"api/app/schedule-remind-config/schedule-remind-config?ScheduleId={schedule.Id}&RemindRule=30";

        // Carol lacks the permission this delete asks for and gets 403; Alice's delete of rule 30
        // succeeds.
        Assert.Equal(HttpStatusCode.Forbidden, await _app.Status(HttpMethod.Delete, Carol, url));
        Assert.Equal(HttpStatusCode.OK, await _app.Status(HttpMethod.Delete, Alice, url));

        var left = await _app.Get<PagedResultDto<ScheduleRemindConfigDto>>(Alice, $"api/app/schedule-remind-config?ScheduleId={schedule.Id}");
        // Only the config of rule 60 is left, so the delete matched the rule and not the whole
        // schedule.
        Assert.Equal("60", Assert.Single(left.Items).RemindRule);
    }

    [Fact]
    public async Task Remind_configs_are_deleted_and_updated_only_by_their_owner()
    {
        var alices = await _app.Post<ScheduleDto>(Alice, "api/app/schedule", new ScheduleCreateDto { Description = "Swim", RemindRule = "30" });
        var carols = await _app.Post<ScheduleDto>(Carol, "api/app/schedule", new ScheduleCreateDto { Description = "Run", RemindRule = "30" });
        Task<PagedResultDto<ScheduleRemindConfigDto>> Configs(Guid scheduleId) =>
            _app.Get<PagedResultDto<ScheduleRemindConfigDto>>(Alice, $"api/app/schedule-remind-config?ScheduleId={scheduleId}");
        var alicesConfig = Assert.Single((await Configs(alices.Id)).Items);

        // Alice tries to delete Carol's config; the status is ignored and the check below shows
        // the config is still there.
        await _app.Status(HttpMethod.Delete, Alice, $"api/app/schedule-remind-config/{Assert.Single((await Configs(carols.Id)).Items).Id}");
        Assert.Null(await _app.Put<ScheduleRemindConfigDto>(Carol, $"api/app/schedule-remind-config/{alicesConfig.Id}",
            new ScheduleRemindConfigUpdateDto { ScheduleId = alices.Id, RemindRule = "5" }));

        Assert.Single((await Configs(carols.Id)).Items);
        var left = Assert.Single((await Configs(alices.Id)).Items);
        Assert.Equal((Alice, "30"), (left.UserId, left.RemindRule));
    }

    [Fact]
    public async Task Templates_come_with_their_business_and_work_item_templates_and_lookups_filter_and_page()
    {
        // Created over HTTP; the child templates below are made by calling the app services
        // directly in a scope, which bypasses HTTP.
        var temp = await _app.Post<ScheduleTempDto>(Alice, "api/app/schedule-temp", new ScheduleTempCreateDto { Name = "Weekly", UserId = Alice });
        using (var scope = _app.Services.CreateScope())
        {
            var businessTemps = scope.ServiceProvider.GetRequiredService<IScheduleBusinessTempAppService>();
            await businessTemps.CreateAsync(new ScheduleBusinessTempCreateDto { ScheduleTempId = temp.Id, BusinessType = "crm-lead" });
            await businessTemps.CreateAsync(new ScheduleBusinessTempCreateDto { ScheduleTempId = temp.Id, BusinessType = "crm-deal" });
            await scope.ServiceProvider.GetRequiredService<IWorkItemTempAppService>()
                .CreateAsync(new WorkItemTempCreateDto { ScheduleTempId = temp.Id, Name = "Report" });
        }

        var whole = await _app.Get<ScheduleTempWithNavigationPropertiesDto>(Alice, $"api/app/schedule-temp/{temp.Id}/with-navigation-properties");
        // The navigation read returns the template with its two business templates and its one
        // work-item template.
        Assert.Equal(("Weekly", 2, "Report"), (whole.ScheduleTemp.Name, whole.ScheduleBusinessTemps.Count, Assert.Single(whole.WorkItemTemps).Name));
        var listed = await _app.Get<PagedResultDto<ScheduleTempWithNavigationPropertiesDto>>(Alice, "api/app/schedule-temp?Name=Week");
        Assert.Equal(2, Assert.Single(listed.Items).ScheduleBusinessTemps.Count);
        // Both business templates match crm, so TotalCount is 2 while MaxResultCount 1 returns a
        // single item.
        var lookup = await _app.Get<PagedResultDto<LookupDto<Guid?>>>(Alice, "api/app/schedule-temp/schedule-business-temp-lookup?Filter=crm&MaxResultCount=1");
        Assert.Equal((2, 1), (lookup.TotalCount, lookup.Items.Count));
        Assert.Equal("Report", Assert.Single((await _app.Get<PagedResultDto<LookupDto<Guid?>>>(Alice, "api/app/schedule-temp/work-item-temp-lookup?Filter=Rep")).Items).DisplayName);

        // After the rename, the delete must give 200 and the read after it 404.
        Assert.Equal("Monthly", (await _app.Put<ScheduleTempDto>(Alice, $"api/app/schedule-temp/{temp.Id}", new ScheduleTempUpdateDto { Name = "Monthly" })).Name);
        Assert.Equal(HttpStatusCode.OK, await _app.Status(HttpMethod.Delete, Alice, $"api/app/schedule-temp/{temp.Id}"));
        Assert.Equal(HttpStatusCode.NotFound, await _app.Status(HttpMethod.Get, Alice, $"api/app/schedule-temp/{temp.Id}"));
    }

    [Fact]
    public async Task Sample_gives_42_and_its_authorized_variant_only_when_signed_in()
    {
        // The plain route works without a token; the authorized route gives 401 without one and 42
        // to any signed-in user, even Bob with no permissions.
        Assert.Equal(42, (await _app.Get<SampleDto>(null, "api/app/sample")).Value);
        Assert.Equal(HttpStatusCode.Unauthorized, await _app.Status(HttpMethod.Get, null, "api/app/sample/authorized"));
        Assert.Equal(42, (await _app.Get<SampleDto>(Bob, "api/app/sample/authorized")).Value);
    }
}
