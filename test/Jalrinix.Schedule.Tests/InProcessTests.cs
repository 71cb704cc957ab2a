/*
 * Resolves app services from the fixture's container in a fresh scope and calls them directly,
 * with no HTTP, no signed-in user and no HTTP status mapping. A theory builds each method's input
 * by deserializing JSON into the type of that method's parameter and runs a create, read, update,
 * filtered list and delete cycle through dynamic calls. A second test checks how business types
 * are looked up by key.
 */
using System.Text.Json;
using Jalrinix.Schedule.BusinessTypeEntities;
using Jalrinix.Schedule.ScheduleBusinesses;
using Jalrinix.Schedule.ScheduleTemps;
using Jalrinix.Schedule.ScheduleTempUses;
using Jalrinix.Schedule.UserBusinessTypes;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Domain.Entities;
using Xunit;

namespace Jalrinix.Schedule.Tests;

public class InProcessTests : IClassFixture<ScheduleApp>
{
    private readonly ScheduleApp _app;

    public InProcessTests(ScheduleApp app)
    {
        _app = app;
    }

    /// <summary>
    /// Each row gives the service interface, the create JSON, the update JSON and the list filter
    /// JSON. The filter must match only the updated entity, because the test expects a TotalCount
    /// of exactly 1.
    /// </summary>
    [Theory]
    [InlineData(typeof(IBusinessTypeEntityAppService), """{"name":"Sales","key":"sales"}""", """{"name":"Sales team","key":"sales"}""", """{"name":"team"}""")]
    [InlineData(typeof(IScheduleBusinessAppService), """{"scheduleId":"5c4ed01e-0000-4000-8000-000000000002","businessType":"crm"}""", """{"scheduleId":"5c4ed01e-0000-4000-8000-000000000002","businessType":"erp"}""", """{"businessType":"erp"}""")]
    [InlineData(typeof(IScheduleBusinessTempAppService), """{"businessType":"crm"}""", """{"businessType":"hr"}""", """{"filterText":"hr"}""")]
    [InlineData(typeof(IWorkItemTempAppService), """{"name":"Call"}""", """{"name":"Call back"}""", """{"name":"back"}""")]
    [InlineData(typeof(IScheduleTempUseAppService), """{"userId":"e1000000-0000-4000-8000-000000000001"}""", """{"userId":"e2000000-0000-4000-8000-000000000002"}""", """{"userId":"e2000000-0000-4000-8000-000000000002"}""")]
    [InlineData(typeof(IUserBusinessTypeAppService), """{"businessType":"crm","frequency":1}""", """{"businessType":"crm","frequency":5}""", """{"frequencyMin":5,"frequencyMax":5}""")]
    public async Task Service_from_the_container_creates_reads_lists_updates_and_deletes(Type serviceType, string create, string update, string filter)
    {
        using var scope = _app.Services.CreateScope();
        dynamic service = scope.ServiceProvider.GetRequiredService(serviceType);
        // Reflection finds the named method on the interface and deserializes the JSON into the
        // type of its parameter at the given index. The web options let camel-case names bind to
        // the DTO properties.
        object Input(string method, string json, int index = 0) =>
            JsonSerializer.Deserialize(json, serviceType.GetMethod(method)!.GetParameters()[index].ParameterType, JsonSerializerOptions.Web);

        var created = await service.CreateAsync((dynamic)Input("CreateAsync", create));
        Guid id = created.Id;
        Assert.Equal(id, (Guid)(await service.GetAsync(id)).Id);
        // Index 1 is used because UpdateAsync takes the id first and the input second.
        await service.UpdateAsync(id, (dynamic)Input("UpdateAsync", update, 1));
        var listed = await service.GetListAsync((dynamic)Input("GetListAsync", filter));
        Assert.Equal(1L, (long)listed.TotalCount);
        Assert.Equal(id, (Guid)listed.Items[0].Id);
        await service.DeleteAsync(id);
        // Called directly, a read of a deleted entity throws EntityNotFoundException instead of
        // giving a 404.
        await Assert.ThrowsAsync<EntityNotFoundException>(async () => await service.GetAsync(id));
    }

    [Fact]
    public async Task Business_types_are_found_by_key_and_an_unknown_key_has_an_empty_name()
    {
        using var scope = _app.Services.CreateScope();
        var service = scope.ServiceProvider.GetRequiredService<IBusinessTypeEntityAppService>();

        Assert.Equal("suishouji", (await service.GetBaseBusinessType(BusinessTypeEntityConsts.GetBaseBusinessType())).Key);
        Assert.Equal("随手记", await service.GetBusinessTypeNameByKey("suishouji"));
        // An unknown key gives an empty string, not null and not an exception.
        Assert.Equal("", await service.GetBusinessTypeNameByKey("no-such-key"));
    }
}
