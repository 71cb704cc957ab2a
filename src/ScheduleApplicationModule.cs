/*
 * Registers the schedule application layer with ABP. It declares the modules it depends on and
 * sets up AutoMapper with the profiles from this assembly. Once the application is initialized, it
 * starts the reminder background worker.
 */
using AutoMapper;
using DataPipeline.Application.Contracts;
using Jalrinix.AbpExtensions.Users.Application;
using Jalrinix.NotificationManagement;
using Jalrinix.Schedule.ScheduleReminds;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.Application;
using Volo.Abp.AutoMapper;
using Volo.Abp.BackgroundJobs;
using Volo.Abp.BackgroundWorkers;
using Volo.Abp.Modularity;

namespace Jalrinix.Schedule;

[DependsOn(typeof(ScheduleDomainModule),
    typeof(ScheduleApplicationContractsModule),
    typeof(AbpDddApplicationModule),
    typeof(AbpAutoMapperModule),
    typeof(HdAbpExtensionsUsersApplicationModule),
    typeof(DataPipelineApplicationContractsModule),
    typeof(AbpBackgroundWorkersModule),
    typeof(AbpBackgroundJobsAbstractionsModule),
    typeof(NotificationManagementApplicationContractsModule))]
public class ScheduleApplicationModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        // Services whose ObjectMapperContext is this module, as the base service sets in its
        // constructor, map through this AutoMapper instance.
        context.Services.AddAutoMapperObjectMapper<ScheduleApplicationModule>();
        Configure<AbpAutoMapperOptions>(options =>
        {
            // With validate set to true, the configuration of the profiles found here is checked,
            // so an unmapped destination member raises an error.
            options.AddMaps<ScheduleApplicationModule>(validate: true);
        });
    }

    public override void OnApplicationInitialization(ApplicationInitializationContext context)
    {
        // The worker is added during initialization, after all services are registered, so its
        // dependencies can be resolved.
        context.AddBackgroundWorker<ScheduleRemindBackgroundWorker>();
    }
}
