// Stand-in for the maker's user package (Jalrinix.AbpExtensions.Users): users read from the configuration section "Users".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using Volo.Abp.Data;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Modularity;

namespace Jalrinix.AbpExtensions.Users
{
    public class UserDataDto : IHasExtraProperties
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public Dictionary<string, object> ExtraProperties { get; } = new();
    }

    public interface IHdUserAppService
    {
        Task<UserDataDto> GetAsync(Guid id);
    }

    public class HdUserAppService : IHdUserAppService, ITransientDependency
    {
        private readonly IConfiguration _configuration;

        public HdUserAppService(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        public Task<UserDataDto> GetAsync(Guid id)
        {
            var user = ConfiguredUser.ReadAll(_configuration).FirstOrDefault(u => u.Id == id);
            if (user == null)
            {
                return Task.FromResult<UserDataDto>(null);
            }

            var dto = new UserDataDto { Id = user.Id, Name = user.Name };
            dto.ExtraProperties["imei"] = user.Imei;
            return Task.FromResult(dto);
        }
    }

    internal class ConfiguredUser
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Imei { get; set; }
        public List<string> Permissions { get; set; } = new();

        public static List<ConfiguredUser> ReadAll(IConfiguration configuration)
        {
            return configuration.GetSection("Users").Get<List<ConfiguredUser>>() ?? new List<ConfiguredUser>();
        }
    }
}

namespace Jalrinix.AbpExtensions.Users.Mapping
{
    public interface IUserMapper
    {
        Task<IList<UserDataDto>> MapByIdsAsync(Guid[] ids);
    }

    public class UserMapper : IUserMapper, ITransientDependency
    {
        private readonly IConfiguration _configuration;

        public UserMapper(IConfiguration configuration)
        {
            _configuration = configuration;
        }

        public Task<IList<UserDataDto>> MapByIdsAsync(Guid[] ids)
        {
            IList<UserDataDto> users = ConfiguredUser.ReadAll(_configuration)
                .Where(u => ids.Contains(u.Id))
                .Select(u => new UserDataDto { Id = u.Id, Name = u.Name })
                .ToList();
            return Task.FromResult(users);
        }
    }
}

namespace Jalrinix.AbpExtensions.Users.Application
{
    public class HdAbpExtensionsUsersApplicationModule : AbpModule
    {
    }
}
