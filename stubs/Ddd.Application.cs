// Stand-in for ABP's application layer (Volo.Abp.Ddd.Application): the application service base, its DTOs and its module.
using System;
using System.Collections.Generic;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Guids;
using Volo.Abp.Modularity;
using Volo.Abp.MultiTenancy;
using Volo.Abp.ObjectMapping;
using Volo.Abp.Uow;
using Volo.Abp.Users;

namespace Volo.Abp.Application
{
    public class AbpDddApplicationModule : AbpModule
    {
    }
}

namespace Volo.Abp.Application.Dtos
{
    public class EntityDto<TKey>
    {
        public TKey Id { get; set; }
    }

    public class PagedAndSortedResultRequestDto
    {
        public string Sorting { get; set; }
        public int SkipCount { get; set; }
        /// <summary>
        /// There is no upper bound here, while ABP rejects a MaxResultCount above its maximum, 1000
        /// by default.
        /// </summary>
        public int MaxResultCount { get; set; } = 10;
    }

    public class PagedResultDto<T>
    {
        public long TotalCount { get; set; }
        public IReadOnlyList<T> Items { get; set; }
    }
}

namespace Volo.Abp.Application.Services
{
    public interface IApplicationService
    {
    }

    public abstract class ApplicationService : IApplicationService, ITransientDependency
    {
        public IAbpLazyServiceProvider LazyServiceProvider { get; set; }

        public Type LocalizationResource { get; set; }

        public Type ObjectMapperContext { get; set; }

        protected ICurrentUser CurrentUser => LazyServiceProvider.LazyGetRequiredService<ICurrentUser>();
        protected ICurrentTenant CurrentTenant => LazyServiceProvider.LazyGetRequiredService<ICurrentTenant>();
        protected IGuidGenerator GuidGenerator => LazyServiceProvider.LazyGetRequiredService<IGuidGenerator>();
        protected IObjectMapper ObjectMapper => LazyServiceProvider.LazyGetRequiredService<IObjectMapper>();
        protected IUnitOfWorkManager UnitOfWorkManager => LazyServiceProvider.LazyGetRequiredService<IUnitOfWorkManager>();
    }
}
