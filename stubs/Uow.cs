// Stand-in for ABP's unit of work (Volo.Abp.Uow): repositories save at once, and the current unit saves the scope's DbContexts.
using System;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.Uow;

[AttributeUsage(AttributeTargets.Method | AttributeTargets.Class)]
public class UnitOfWorkAttribute : Attribute
{
}

public interface IUnitOfWork
{
    Task SaveChangesAsync();
}

public interface IUnitOfWorkManager
{
    IUnitOfWork Current { get; }
}

public class UnitOfWorkManager : IUnitOfWorkManager, IUnitOfWork, IScopedDependency
{
    private readonly IServiceProvider _serviceProvider;

    public UnitOfWorkManager(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
    }

    /// <summary>
    /// Never null here, unlike ABP, where Current is null outside an active unit of work.
    /// </summary>
    public IUnitOfWork Current => this;

    public async Task SaveChangesAsync()
    {
        foreach (var dbContext in _serviceProvider.GetServices<DbContext>())
        {
            await dbContext.SaveChangesAsync();
        }
    }
}
