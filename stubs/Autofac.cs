// Stand-in for ABP's Autofac integration (Volo.Abp.Autofac): property injection into the classes registered by ABP's conventions.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.EventBus;
using Volo.Abp.Modularity;

namespace Volo.Abp.Autofac;

[DependsOn(typeof(AbpEventBusModule))]
public class AbpAutofacModule : AbpModule
{
    private static readonly ConcurrentDictionary<Type, PropertyInfo[]> InjectableProperties = new();
    private readonly HashSet<Type> _conventionalTypes = new();

    public override void PreConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.OnExposing(exposing => _conventionalTypes.Add(exposing.ImplementationType));
    }

    public override void PostConfigureServices(ServiceConfigurationContext context)
    {
        var services = context.Services;
        for (var i = 0; i < services.Count; i++)
        {
            var descriptor = services[i];
            if (descriptor.IsKeyedService || descriptor.ServiceType.ContainsGenericParameters ||
                descriptor.ImplementationType == null || !_conventionalTypes.Contains(descriptor.ImplementationType))
            {
                continue;
            }

            var implementationType = descriptor.ImplementationType;
            services[i] = ServiceDescriptor.Describe(descriptor.ServiceType,
                provider => CreateWithProperties(provider, implementationType), descriptor.Lifetime);
        }
    }

    private static object CreateWithProperties(IServiceProvider provider, Type type)
    {
        var instance = ActivatorUtilities.CreateInstance(provider, type);
        var isService = provider.GetRequiredService<IServiceProviderIsService>();
        foreach (var property in InjectableProperties.GetOrAdd(type, FindInjectableProperties))
        {
            if (isService.IsService(property.PropertyType))
            {
                property.SetValue(instance, provider.GetService(property.PropertyType));
            }
        }

        return instance;
    }

    private static PropertyInfo[] FindInjectableProperties(Type type)
    {
        return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(p => p.SetMethod is { IsPublic: true } && p.GetIndexParameters().Length == 0 &&
                        !p.PropertyType.IsValueType && p.PropertyType != typeof(string) && p.PropertyType != typeof(Type))
            .ToArray();
    }
}
