// Stand-in for ABP's clock (Volo.Abp.Timing): the local time.
using System;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.Timing;

public interface IClock
{
    DateTime Now { get; }
}

public class Clock : IClock, ISingletonDependency
{
    public DateTime Now => DateTime.Now;
}
