/*
 * Starts the web host: registers the ABP module tree, adds authentication, authorization and
 * controllers, initializes the modules, shuts them down when the host stops, then serves requests.
 */
using Jalrinix.Schedule;

var builder = WebApplication.CreateBuilder(args);
var application = await builder.Services.AddApplicationAsync<ScheduleHostModule>();
var app = builder.Build();
app.UseAuthentication();
app.UseAuthorization();
app.MapControllers();
await application.InitializeAsync(app.Services);
app.Lifetime.ApplicationStopping.Register(() => application.Shutdown());
await app.RunAsync();

public partial class Program
{
}
