// Stand-in for ABP's background workers (Volo.Abp.BackgroundWorkers, Volo.Abp.Threading): periodic workers on an async timer, each run in a new scope, stopped at shutdown.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Modularity;
using Volo.Abp.Threading;

namespace Volo.Abp.Threading
{
    public class AbpAsyncTimer : ITransientDependency
    {
        private CancellationTokenSource _stopping;

        public int Period { get; set; }

        internal void Start(Func<Task> elapsed)
        {
            _stopping = new CancellationTokenSource();
            var token = _stopping.Token;
            Task.Run(async () =>
            {
                try
                {
                    while (true)
                    {
                        await Task.Delay(Period, token);
                        await elapsed();
                    }
                }
                catch (OperationCanceledException)
                {
                }
            });
        }

        /// <summary>
        /// This cancels only the wait, and a run already in progress goes on unawaited; ABP's timer
        /// waits for that run to end.
        /// </summary>
        internal void Stop()
        {
            _stopping?.Cancel();
        }
    }
}

namespace Volo.Abp.BackgroundWorkers
{
    public class PeriodicBackgroundWorkerContext
    {
        public PeriodicBackgroundWorkerContext(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
        }

        public IServiceProvider ServiceProvider { get; }
    }

    public abstract class AsyncPeriodicBackgroundWorkerBase : ISingletonDependency
    {
        protected AsyncPeriodicBackgroundWorkerBase(AbpAsyncTimer timer, IServiceScopeFactory serviceScopeFactory)
        {
            Timer = timer;
            ServiceScopeFactory = serviceScopeFactory;
        }

        protected AbpAsyncTimer Timer { get; }

        protected IServiceScopeFactory ServiceScopeFactory { get; }

        protected abstract Task DoWorkAsync(PeriodicBackgroundWorkerContext workerContext);

        internal void Start()
        {
            Timer.Start(RunOnceAsync);
        }

        internal void Stop()
        {
            Timer.Stop();
        }

        private async Task RunOnceAsync()
        {
            using var scope = ServiceScopeFactory.CreateScope();
            try
            {
                await DoWorkAsync(new PeriodicBackgroundWorkerContext(scope.ServiceProvider));
            }
            catch (Exception e)
            {
                scope.ServiceProvider.GetRequiredService<ILoggerFactory>().CreateLogger(GetType()).LogException(e);
            }
        }
    }

    internal class BackgroundWorkerManager : ISingletonDependency
    {
        private readonly List<AsyncPeriodicBackgroundWorkerBase> _workers = new();

        public void Add(AsyncPeriodicBackgroundWorkerBase worker)
        {
            lock (_workers)
            {
                _workers.Add(worker);
            }

            worker.Start();
        }

        public void StopAll()
        {
            lock (_workers)
            {
                _workers.ForEach(worker => worker.Stop());
            }
        }
    }

    public static class BackgroundWorkersApplicationInitializationContextExtensions
    {
        public static void AddBackgroundWorker<TWorker>(this ApplicationInitializationContext context)
            where TWorker : AsyncPeriodicBackgroundWorkerBase
        {
            context.ServiceProvider.GetRequiredService<BackgroundWorkerManager>()
                .Add(context.ServiceProvider.GetRequiredService<TWorker>());
        }
    }

    public class AbpBackgroundWorkersModule : AbpModule
    {
        public override void OnApplicationShutdown(ApplicationShutdownContext context)
        {
            context.ServiceProvider.GetRequiredService<BackgroundWorkerManager>().StopAll();
        }
    }
}
