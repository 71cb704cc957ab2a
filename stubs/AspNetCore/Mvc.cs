// Stand-in for ABP's auto API controllers (Volo.Abp.AspNetCore.Mvc): every remote application service is a controller with conventional routes, verbs and binding.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ApplicationModels;
using Microsoft.AspNetCore.Mvc.ApplicationParts;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Volo.Abp.Application.Services;
using Volo.Abp.Authorization;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Modularity;

namespace Volo.Abp.AspNetCore.Mvc;

public class AbpAspNetCoreMvcModule : AbpModule
{
    private readonly HashSet<Type> _applicationServiceTypes = new();

    public override void PreConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.OnExposing(exposing =>
        {
            if (typeof(IApplicationService).IsAssignableFrom(exposing.ImplementationType))
            {
                _applicationServiceTypes.Add(exposing.ImplementationType);
            }
        });
    }

    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        var services = context.Services;
        services.AddHttpContextAccessor();
        services.AddControllers(options =>
            {
                options.Conventions.Add(new ApplicationServiceConvention());
                options.Filters.Add(new EntityNotFoundExceptionFilter());
            })
            .ConfigureApplicationPartManager(manager =>
                manager.FeatureProviders.Add(new ApplicationServiceControllerFeatureProvider(_applicationServiceTypes)));
        services.Replace(ServiceDescriptor.Transient<IControllerActivator, ServiceBasedControllerActivator>());

        services.AddAuthentication(UserIdAuthenticationHandler.SchemeName)
            .AddScheme<AuthenticationSchemeOptions, UserIdAuthenticationHandler>(UserIdAuthenticationHandler.SchemeName, null);
        services.AddAuthorization();
        services.Replace(ServiceDescriptor.Transient<IAuthorizationPolicyProvider, PermissionPolicyProvider>());
    }
}

internal class ApplicationServiceControllerFeatureProvider : IApplicationFeatureProvider<ControllerFeature>
{
    private readonly HashSet<Type> _applicationServiceTypes;

    public ApplicationServiceControllerFeatureProvider(HashSet<Type> applicationServiceTypes)
    {
        _applicationServiceTypes = applicationServiceTypes;
    }

    public void PopulateFeature(IEnumerable<ApplicationPart> parts, ControllerFeature feature)
    {
        foreach (var type in _applicationServiceTypes)
        {
            if (!type.IsAbstract && (type.GetCustomAttribute<RemoteServiceAttribute>()?.IsEnabled ?? true) &&
                !feature.Controllers.Contains(type.GetTypeInfo()))
            {
                feature.Controllers.Add(type.GetTypeInfo());
            }
        }
    }
}

internal class ApplicationServiceConvention : IApplicationModelConvention
{
    public void Apply(ApplicationModel application)
    {
        foreach (var controller in application.Controllers.Where(c => typeof(IApplicationService).IsAssignableFrom(c.ControllerType)))
        {
            var serviceName = ToKebabCase(RemoveSuffix(controller.ControllerType.Name, "AppService"));
            // This stub drops actions declared on base classes, while ABP also exposes inherited
            // public methods, such as those of CrudAppService.
            foreach (var inherited in controller.Actions.Where(a => a.ActionMethod.DeclaringType != controller.ControllerType.AsType()).ToList())
            {
                controller.Actions.Remove(inherited);
            }

            foreach (var action in controller.Actions)
            {
                ConfigureAction(action, serviceName);
            }
        }
    }

    private static void ConfigureAction(ActionModel action, string serviceName)
    {
        var methodName = RemoveSuffix(action.ActionMethod.Name, "Async");
        var firstWord = Regex.Match(methodName, "^[A-Z][a-z0-9]*").Value;
        // In this stub only Get, Create, Add, Update and Delete pick a verb and everything else is
        // POST; ABP also maps Remove to DELETE, Put to PUT and Patch to PATCH.
        var verb = firstWord switch
        {
            "Get" => "GET",
            "Create" or "Add" => "POST",
            "Update" => "PUT",
            "Delete" => "DELETE",
            _ => "POST"
        };

        var template = "api/app/" + serviceName;
        if (action.Parameters.Any(p => p.ParameterName == "id"))
        {
            template += "/{id}";
        }

        // Only GetList is removed from the route here; ABP also removes GetAll, so GetAllAsync
        // gets a trailing /all in this stub.
        var actionName = methodName == "GetList" ? "" : methodName.Substring(firstWord.Length);
        if (actionName.Length > 0)
        {
            template += "/" + ToKebabCase(actionName);
        }

        foreach (var parameter in action.Parameters)
        {
            var source = parameter.ParameterName == "id" ? BindingSource.Path
                : IsSimple(parameter.ParameterType) || verb is "GET" or "DELETE" ? BindingSource.Query
                : BindingSource.Body;
            parameter.BindingInfo = new BindingInfo { BindingSource = source };
        }

        foreach (var selector in action.Selectors)
        {
            selector.AttributeRouteModel = new AttributeRouteModel { Template = template };
            selector.EndpointMetadata.Add(new HttpMethodMetadata(new[] { verb }));
        }
    }

    private static bool IsSimple(Type type)
    {
        type = Nullable.GetUnderlyingType(type) ?? type;
        return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) ||
               type == typeof(Guid) || type == typeof(DateTime);
    }

    private static string RemoveSuffix(string name, string suffix)
    {
        return name.EndsWith(suffix) ? name.Substring(0, name.Length - suffix.Length) : name;
    }

    private static string ToKebabCase(string name)
    {
        return Regex.Replace(name, "(?<=[a-z0-9])[A-Z]", m => "-" + m.Value).ToLowerInvariant();
    }
}

internal class EntityNotFoundExceptionFilter : IExceptionFilter
{
    public void OnException(ExceptionContext context)
    {
        if (context.Exception is EntityNotFoundException)
        {
            // Only EntityNotFoundException is mapped, to a bare error-message body; ABP wraps
            // details in an error object and maps other exception types too.
            context.Result = new NotFoundObjectResult(new { error = context.Exception.Message });
            context.ExceptionHandled = true;
        }
    }
}
