// Stand-in for ABP's background jobs (Volo.Abp.BackgroundJobs): an in-memory job manager that runs each job after its delay in a new scope.
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Modularity;

namespace Volo.Abp.BackgroundJobs;

public abstract class AsyncBackgroundJob<TArgs>
{
    public ILogger<AsyncBackgroundJob<TArgs>> Logger { get; set; } = NullLogger<AsyncBackgroundJob<TArgs>>.Instance;

    public abstract Task ExecuteAsync(TArgs args);
}

public enum BackgroundJobPriority
{
    Low,
    BelowNormal,
    Normal,
    AboveNormal,
    High
}

public interface IBackgroundJobManager
{
    Task<string> EnqueueAsync<TArgs>(TArgs args, BackgroundJobPriority priority = BackgroundJobPriority.Normal, TimeSpan? delay = null);
}

public class BackgroundJobManager : IBackgroundJobManager, ISingletonDependency
{
    private readonly IServiceScopeFactory _serviceScopeFactory;
    private readonly ILogger<BackgroundJobManager> _logger;
    private readonly CancellationTokenSource _stopping = new();

    public BackgroundJobManager(IServiceScopeFactory serviceScopeFactory, ILogger<BackgroundJobManager> logger)
    {
        _serviceScopeFactory = serviceScopeFactory;
        _logger = logger;
    }

    /// <summary>
    /// priority is ignored here; ABP stores it with the job and runs higher-priority waiting jobs
    /// first.
    /// </summary>
    public Task<string> EnqueueAsync<TArgs>(TArgs args, BackgroundJobPriority priority = BackgroundJobPriority.Normal, TimeSpan? delay = null)
    {
        var jobId = Guid.NewGuid().ToString();
        Task.Run(() => RunAsync(args, delay ?? TimeSpan.Zero));
        return Task.FromResult(jobId);
    }

    internal void Stop()
    {
        _stopping.Cancel();
    }

    private async Task RunAsync<TArgs>(TArgs args, TimeSpan delay)
    {
        try
        {
            if (delay > TimeSpan.Zero)
            {
                await Task.Delay(delay, _stopping.Token);
            }

            using var scope = _serviceScopeFactory.CreateScope();
            await scope.ServiceProvider.GetRequiredService<AsyncBackgroundJob<TArgs>>().ExecuteAsync(args);
        }
        catch (OperationCanceledException) when (_stopping.IsCancellationRequested)
        {
        }
        catch (Exception e)
        {
            // A failed job is only logged, while ABP's job worker tries it again later.
            _logger.LogException(e);
        }
    }
}

public class AbpBackgroundJobsAbstractionsModule : AbpModule
{
    public override void PreConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.OnExposing(exposing =>
        {
            for (var type = exposing.ImplementationType.BaseType; type != null; type = type.BaseType)
            {
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(AsyncBackgroundJob<>))
                {
                    exposing.ExposedTypes.Add(new ServiceIdentifier(type));
                }
            }
        });
    }

    public override void OnApplicationShutdown(ApplicationShutdownContext context)
    {
        context.ServiceProvider.GetRequiredService<BackgroundJobManager>().Stop();
    }
}
