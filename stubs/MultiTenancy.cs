// Stand-in for ABP's current tenant (Volo.Abp.MultiTenancy): the tenant id of the current flow, changed until disposed.
using System;
using System.Threading;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.MultiTenancy;

public interface ICurrentTenant
{
    Guid? Id { get; }
    IDisposable Change(Guid? id);
}

public class CurrentTenant : ICurrentTenant, ISingletonDependency
{
    private readonly AsyncLocal<Guid?> _id = new();

    public Guid? Id => _id.Value;

    public IDisposable Change(Guid? id)
    {
        var parentId = _id.Value;
        _id.Value = id;
        return new DisposeAction(() => _id.Value = parentId);
    }
}
