/*
 * An empty application service interface whose only content is deriving from IApplicationService.
 */
using Volo.Abp.Application.Services;

namespace Jalrinix.Schedule.Samples;

public interface ISampleAppService : IApplicationService
{
}
