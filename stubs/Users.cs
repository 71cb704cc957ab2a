// Stand-in for ABP's current user and user event data (Volo.Abp.Users): the signed-in user of the current request.
using System;
using System.Security.Claims;
using Microsoft.AspNetCore.Http;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.Users;

public interface ICurrentUser
{
    Guid? Id { get; }
}

public class CurrentUser : ICurrentUser, ITransientDependency
{
    private readonly IHttpContextAccessor _httpContextAccessor;

    public CurrentUser(IHttpContextAccessor httpContextAccessor)
    {
        _httpContextAccessor = httpContextAccessor;
    }

    /// <summary>
    /// This stub reads only the current HTTP request's user, whereas ABP's principal accessor can
    /// also be set in code outside a request.
    /// </summary>
    public Guid? Id => Guid.TryParse(_httpContextAccessor.HttpContext?.User.FindFirst(ClaimTypes.NameIdentifier)?.Value, out var id)
        ? id
        : null;
}

public static class CurrentUserExtensions
{
    public static Guid GetId(this ICurrentUser currentUser)
    {
        return currentUser.Id.Value;
    }
}

public class UserEto
{
    public Guid Id { get; set; }
    public Guid? TenantId { get; set; }
}
