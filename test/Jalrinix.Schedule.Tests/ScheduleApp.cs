/*
 * Hosts the real app in memory for the tests, with its database and users set through
 * configuration settings. ConfigureWebHost points the connection string at a temporary SQLite file
 * and writes each test user's id, name, device and permissions as indexed keys. Client builds an
 * HttpClient with a bearer token made of the user id and an optional Imei header. Get, Post and
 * Put parse a successful response into T, and Status returns the raw status code. DisposeAsync
 * stops the host and then deletes the database file.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;

namespace Jalrinix.Schedule.Tests;

/// <summary>
/// The real host with a fresh SQLite file and the tests' own users; Alice holds every permission, Carol only
/// Schedule.Schedules.Edit and Schedule.WorkItems, Bob and Dave none; Alice and Dave have a device (imei), Bob and Carol none.
/// </summary>
public class ScheduleApp : WebApplicationFactory<Program>
{
    public static readonly Guid Alice = Guid.Parse("a11ce000-0000-4000-8000-000000000001");
    public static readonly Guid Bob = Guid.Parse("b0b00000-0000-4000-8000-000000000002");
    public static readonly Guid Carol = Guid.Parse("ca201000-0000-4000-8000-000000000003");
    public static readonly Guid Dave = Guid.Parse("da7e0000-0000-4000-8000-000000000004");

    /// <summary>
    /// A new file name per fixture instance, so each test class that uses this fixture gets its own
    /// database.
    /// </summary>
    private readonly string _database = Path.Combine(Path.GetTempPath(), $"schedule-test-{Guid.NewGuid():N}.db");

    protected override void ConfigureWebHost(IWebHostBuilder builder)
    {
        builder.UseSetting("ConnectionStrings:Default", $"Data Source={_database}");
        var users = new (Guid Id, string Name, string Imei, string[] Permissions)[]
        {
            (Alice, "Alice", "imei-alice", new[]
            {
                "Schedule.Schedules.Create", "Schedule.Schedules.Edit", "Schedule.Schedules.Delete",
                "Schedule.WorkItems", "Schedule.WorkItems.Create", "Schedule.WorkItems.Edit", "Schedule.WorkItems.Delete"
            }),
            (Bob, "Bob", "", Array.Empty<string>()),
            (Carol, "Carol", "", new[] { "Schedule.Schedules.Edit", "Schedule.WorkItems" }),
            (Dave, "Dave", "imei-dave", Array.Empty<string>())
        };
        // Flattens the users into indexed configuration keys; for example, Carol's second
        // permission becomes Users:2:Permissions:1 with the value Schedule.WorkItems. Bob and
        // Carol get an empty Imei value.
        for (var i = 0; i < users.Length; i++)
        {
            builder.UseSetting($"Users:{i}:Id", users[i].Id.ToString());
            builder.UseSetting($"Users:{i}:Name", users[i].Name);
            builder.UseSetting($"Users:{i}:Imei", users[i].Imei);
            for (var j = 0; j < users[i].Permissions.Length; j++)
            {
                builder.UseSetting($"Users:{i}:Permissions:{j}", users[i].Permissions[j]);
            }
        }
    }

    public HttpClient Client(Guid? user = null, string imei = null)
    {
        var client = CreateClient();
        if (user.HasValue)
        {
            // The token is just the user's guid as text.
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", user.ToString());
        }

        if (imei != null)
        {
            client.DefaultRequestHeaders.Add("Imei", imei);
        }

        return client;
    }

    public async Task<T> Get<T>(Guid? user, string url, string imei = null)
    {
        // Each call builds a new client, so the token and header never leak from one call to
        // another.
        return await Read<T>(await Client(user, imei).GetAsync(url));
    }

    public async Task<T> Post<T>(Guid? user, string url, object body, string imei = null)
    {
        return await Read<T>(await Client(user, imei).PostAsJsonAsync(url, body));
    }

    /// <summary>
    /// No device header can be passed here, unlike Get and Post.
    /// </summary>
    public async Task<T> Put<T>(Guid? user, string url, object body)
    {
        return await Read<T>(await Client(user).PutAsJsonAsync(url, body));
    }

    public async Task<HttpStatusCode> Status(HttpMethod method, Guid? user, string url, object body = null)
    {
        // A null body sends the request with no content at all. No success check follows, so
        // refusals come back as status codes.
        var request = new HttpRequestMessage(method, url) { Content = body == null ? null : JsonContent.Create(body) };
        return (await Client(user).SendAsync(request)).StatusCode;
    }

    private static async Task<T> Read<T>(HttpResponseMessage response)
    {
        response.EnsureSuccessStatusCode();
        // A 204 response gives default(T), which is null for the DTO classes; the tests use this
        // to detect an update that returned nothing.
        return response.StatusCode == HttpStatusCode.NoContent ? default : await response.Content.ReadFromJsonAsync<T>();
    }

    public override async ValueTask DisposeAsync()
    {
        await base.DisposeAsync();
        // Pooled SQLite connections can keep the file open, so the pools are cleared before the
        // delete.
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        File.Delete(_database);
    }
}
