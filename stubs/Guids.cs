// Stand-in for ABP's GUID generator (Volo.Abp.Guids).
using System;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.Guids;

public interface IGuidGenerator
{
    Guid Create();
}

public class GuidGenerator : IGuidGenerator, ISingletonDependency
{
    public Guid Create()
    {
        return Guid.NewGuid();
    }
}
