// Stand-in for ABP's distributed event bus (Volo.Abp.EventBus.Distributed): publishes in process to every registered handler of the event type.
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.DependencyInjection;
using Volo.Abp.EventBus.Distributed;
using Volo.Abp.Modularity;

namespace Volo.Abp.EventBus.Distributed
{
    public interface IDistributedEventHandler<in TEvent>
    {
        Task HandleEventAsync(TEvent eventData);
    }

    public interface IDistributedEventBus
    {
        Task PublishAsync<TEvent>(TEvent eventData);
    }

    public class DistributedEventBus : IDistributedEventBus, ISingletonDependency
    {
        private readonly IServiceScopeFactory _serviceScopeFactory;

        public DistributedEventBus(IServiceScopeFactory serviceScopeFactory)
        {
            _serviceScopeFactory = serviceScopeFactory;
        }

        /// <summary>
        /// Handlers run at once, not after the current unit of work completes as ABP does by
        /// default.
        /// </summary>
        public async Task PublishAsync<TEvent>(TEvent eventData)
        {
            using var scope = _serviceScopeFactory.CreateScope();
            foreach (var handler in scope.ServiceProvider.GetServices<IDistributedEventHandler<TEvent>>())
            {
                await handler.HandleEventAsync(eventData);
            }
        }
    }
}

namespace Volo.Abp.Domain.Entities.Events.Distributed
{
    public class EntityUpdatedEto<TEntity>
    {
        public EntityUpdatedEto(TEntity entity)
        {
            Entity = entity;
        }

        public TEntity Entity { get; }
    }
}

namespace Volo.Abp.EventBus
{
    public class AbpEventBusModule : AbpModule
    {
        public override void PreConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.OnExposing(exposing =>
            {
                foreach (var handlerType in exposing.ImplementationType.GetInterfaces()
                    .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IDistributedEventHandler<>)))
                {
                    exposing.ExposedTypes.Add(new ServiceIdentifier(handlerType));
                }
            });
        }
    }
}
