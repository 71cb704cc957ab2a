// Stand-in for the sign-in server and ABP's permission checks (Volo.Abp.Authorization): "Bearer <user id>" signs in a configured user, whose permissions meet [Authorize("permission")].
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Text.Encodings.Web;
using System.Threading.Tasks;
using Jalrinix.AbpExtensions.Users;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Volo.Abp.Authorization;

internal class UserIdAuthenticationHandler : AuthenticationHandler<AuthenticationSchemeOptions>
{
    public const string SchemeName = "Bearer";
    public const string PermissionClaimType = "permission";

    private readonly IConfiguration _configuration;

    public UserIdAuthenticationHandler(IOptionsMonitor<AuthenticationSchemeOptions> options, ILoggerFactory logger,
        UrlEncoder encoder, IConfiguration configuration)
        : base(options, logger, encoder)
    {
        _configuration = configuration;
    }

    protected override Task<AuthenticateResult> HandleAuthenticateAsync()
    {
        var authorization = Request.Headers.Authorization.ToString();
        // In this stub, the GUID of any configured user signs in as that user with no signature or
        // expiry check, unlike a real bearer token, which is validated.
        var user = authorization.StartsWith(SchemeName + " ", StringComparison.OrdinalIgnoreCase) &&
                   Guid.TryParse(authorization.Substring(SchemeName.Length + 1).Trim(), out var userId)
            ? ConfiguredUser.ReadAll(_configuration).FirstOrDefault(u => u.Id == userId)
            : null;
        if (user == null)
        {
            return Task.FromResult(AuthenticateResult.NoResult());
        }

        var claims = new List<Claim>
        {
            new(ClaimTypes.NameIdentifier, user.Id.ToString()),
            new(ClaimTypes.Name, user.Name ?? string.Empty)
        };
        claims.AddRange(user.Permissions.Select(permission => new Claim(PermissionClaimType, permission)));
        var principal = new ClaimsPrincipal(new ClaimsIdentity(claims, Scheme.Name));
        return Task.FromResult(AuthenticateResult.Success(new AuthenticationTicket(principal, Scheme.Name)));
    }
}

internal class PermissionPolicyProvider : DefaultAuthorizationPolicyProvider
{
    public PermissionPolicyProvider(IOptions<AuthorizationOptions> options)
        : base(options)
    {
    }

    public override async Task<AuthorizationPolicy> GetPolicyAsync(string policyName)
    {
        // Unknown policy names become a plain claim check here; ABP instead resolves permissions
        // through its permission checker.
        return await base.GetPolicyAsync(policyName) ?? new AuthorizationPolicyBuilder()
            .RequireAuthenticatedUser()
            .RequireClaim(UserIdAuthenticationHandler.PermissionClaimType, policyName)
            .Build();
    }
}
