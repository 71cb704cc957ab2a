// Stand-in for ABP's object mapping on AutoMapper (Volo.Abp.ObjectMapping, Volo.Abp.AutoMapper): maps with the profiles of the added assemblies.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Volo.Abp.Domain.Entities.Auditing;
using Volo.Abp.Modularity;

namespace Volo.Abp.ObjectMapping
{
    /// <summary>
    /// In this stub, a true validate flag on any one added assembly makes the whole configuration
    /// be validated, whereas ABP validates only the profiles of assemblies added with validation.
    /// </summary>
    public interface IObjectMapper
    {
        TDestination Map<TSource, TDestination>(TSource source);
        TDestination Map<TSource, TDestination>(TSource source, TDestination destination);
    }
}

namespace Volo.Abp.AutoMapper
{
    using Volo.Abp.ObjectMapping;

    public class AbpAutoMapperModule : AbpModule
    {
        public override void OnApplicationInitialization(ApplicationInitializationContext context)
        {
            context.ServiceProvider.GetService<IObjectMapper>();
        }
    }

    public class AbpAutoMapperOptions
    {
        public List<(Assembly Assembly, bool Validate)> Maps { get; } = new();

        public void AddMaps<TModule>(bool validate = false)
        {
            Maps.Add((typeof(TModule).Assembly, validate));
        }
    }

    public class AutoMapperObjectMapper : IObjectMapper
    {
        private readonly IMapper _mapper;

        public AutoMapperObjectMapper(IOptions<AbpAutoMapperOptions> options)
        {
            var configuration = new MapperConfiguration(cfg =>
            {
                foreach (var map in options.Value.Maps)
                {
                    cfg.AddMaps(map.Assembly);
                }
            });
            if (options.Value.Maps.Exists(x => x.Validate))
            {
                configuration.AssertConfigurationIsValid();
            }

            _mapper = configuration.CreateMapper();
        }

        public TDestination Map<TSource, TDestination>(TSource source)
        {
            return _mapper.Map<TSource, TDestination>(source);
        }

        public TDestination Map<TSource, TDestination>(TSource source, TDestination destination)
        {
            return _mapper.Map(source, destination);
        }
    }

    public static class AbpAutoMapperExtensions
    {
        /// <summary>
        /// TContext is ignored here: the stub registers the plain IObjectMapper as a singleton,
        /// whereas ABP registers an IObjectMapper&lt;TContext&gt; for that context.
        /// </summary>
        public static IServiceCollection AddAutoMapperObjectMapper<TContext>(this IServiceCollection services)
        {
            return services.AddSingleton<IObjectMapper, AutoMapperObjectMapper>();
        }

        public static IMappingExpression<TSource, TDestination> Ignore<TSource, TDestination, TMember>(
            this IMappingExpression<TSource, TDestination> mappingExpression,
            Expression<Func<TDestination, TMember>> destinationMember)
        {
            return mappingExpression.ForMember(destinationMember, opts => opts.Ignore());
        }

        public static IMappingExpression<TSource, TDestination> IgnoreFullAuditedObjectProperties<TSource, TDestination>(
            this IMappingExpression<TSource, TDestination> mappingExpression)
            where TDestination : IFullAuditedObject
        {
            return mappingExpression
                .Ignore(x => x.CreationTime)
                .Ignore(x => x.CreatorId)
                .Ignore(x => x.LastModificationTime)
                .Ignore(x => x.LastModifierId)
                .Ignore(x => x.IsDeleted)
                .Ignore(x => x.DeleterId)
                .Ignore(x => x.DeletionTime);
        }
    }
}
