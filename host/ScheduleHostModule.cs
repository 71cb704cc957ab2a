/*
 * Host module that depends on the application, MVC and Autofac modules, registers the schedule
 * DbContext against SQLite with the "Default" connection string, and makes sure the database
 * exists during application initialization.
 */
using Jalrinix.Schedule.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.AspNetCore.Mvc;
using Volo.Abp.Autofac;
using Volo.Abp.EntityFrameworkCore;
using Volo.Abp.Modularity;

namespace Jalrinix.Schedule;

[DependsOn(typeof(ScheduleApplicationModule),
    typeof(AbpAspNetCoreMvcModule),
    typeof(AbpAutofacModule))]
public class ScheduleHostModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        var configuration = context.Services.GetConfiguration();
        context.Services.AddAbpDbContext<ScheduleDbContext>(options => options.UseSqlite(configuration.GetConnectionString("Default")));
    }

    public override void OnApplicationInitialization(ApplicationInitializationContext context)
    {
        using var scope = context.ServiceProvider.CreateScope();
        // EnsureCreated does nothing when the database already exists, so later model changes are
        // not applied to an existing database.
        scope.ServiceProvider.GetRequiredService<ScheduleDbContext>().Database.EnsureCreated();
    }
}
