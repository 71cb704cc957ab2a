/*
 * Returns a fixed sample DTO whose Value is always 42. It offers two endpoints: one open to any
 * caller and one that needs an authenticated user.
 */
using Volo.Abp.Application.Services;
using Microsoft.AspNetCore.Authorization;
using System.Threading.Tasks;
using Volo.Abp.ObjectMapping;

namespace Jalrinix.Schedule.Samples
{
    public class SampleAppService : ScheduleAppBaseService, ISampleAppService
    {
        public Task<SampleDto> GetAsync()
        {
            return Task.FromResult(
                new SampleDto
                {
                    Value = 42
                }
            );
        }

        /// <summary>
        /// Gives the same result as GetAsync, but ASP.NET Core authorization turns away
        /// unauthenticated callers before the method runs.
        /// </summary>
        [Authorize]
        public Task<SampleDto> GetAuthorizedAsync()
        {
            return Task.FromResult(
                new SampleDto
                {
                    Value = 42
                }
            );
        }
    }
}
