/*
 * Empty ABP module class that declares no dependencies and configures no services.
 */
using Volo.Abp.Modularity;

namespace Jalrinix.Schedule;

public class ScheduleDomainModule : AbpModule
{
}
