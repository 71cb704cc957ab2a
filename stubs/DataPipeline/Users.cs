// Stand-in for the maker's data-pipeline package (DataPipeline.Application.Contracts): its module and the user lookup service.
using Volo.Abp.DependencyInjection;
using Volo.Abp.Modularity;

namespace DataPipeline.Application.Contracts
{
    public class DataPipelineApplicationContractsModule : AbpModule
    {
    }
}

namespace DataPipeline.Application.Contracts.Users
{
    public interface IJalrizoUserLookupService
    {
    }

    public class JalrizoUserLookupService : IJalrizoUserLookupService, ITransientDependency
    {
    }
}
