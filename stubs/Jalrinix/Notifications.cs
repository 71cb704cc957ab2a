// Stand-in for the maker's notification service (Jalrinix.NotificationManagement): logs each notification and keeps the sent ones in memory, in order.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Modularity;

namespace Jalrinix.NotificationManagement
{
    public class NotificationManagementApplicationContractsModule : AbpModule
    {
    }
}

namespace Jalrinix.NotificationManagement.Notifications
{
    public enum NotificationType
    {
        System
    }

    public enum NotificationSeverity
    {
        Info
    }

    public class SendMessageDto
    {
        public string MessageType { get; set; }
        public string EntityId { get; set; }
        public string Content { get; set; }
        public NotificationType NotificationType { get; set; }
        public NotificationSeverity Severity { get; set; }
        public List<string> NotificationPushProviderNames { get; set; }
        public Dictionary<string, object> ExtraProperties { get; set; }
        public Guid UserId { get; set; }
    }

    public class CreateNotificationBodyDto
    {
        public string MessageType { get; set; }
        public string EntityId { get; set; }
        public string Content { get; set; }
    }

    public interface INotificationAppService
    {
        Task SendMessageAsync(SendMessageDto input);
        Task SendSystemNotificationAsync(CreateNotificationBodyDto input);
    }

    public class NotificationAppService : INotificationAppService, ISingletonDependency
    {
        private readonly ILogger<NotificationAppService> _logger;
        private readonly List<object> _sent = new();

        public NotificationAppService(ILogger<NotificationAppService> logger)
        {
            _logger = logger;
        }

        public IReadOnlyList<object> Sent
        {
            get
            {
                lock (_sent)
                {
                    return _sent.ToList();
                }
            }
        }

        public Task SendMessageAsync(SendMessageDto input)
        {
            _logger.LogInformation("Message {MessageType} {EntityId} to user {UserId}: {Content}",
                input.MessageType, input.EntityId, input.UserId, input.Content);
            Add(input);
            return Task.CompletedTask;
        }

        public Task SendSystemNotificationAsync(CreateNotificationBodyDto input)
        {
            _logger.LogInformation("System notification {MessageType} {EntityId}: {Content}",
                input.MessageType, input.EntityId, input.Content);
            Add(input);
            return Task.CompletedTask;
        }

        private void Add(object notification)
        {
            lock (_sent)
            {
                _sent.Add(notification);
            }
        }
    }
}
