// Stand-in for ABP's domain layer (Volo.Abp.Ddd.Domain, Volo.Abp.Data): entity bases, extra properties and the repository contract.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Volo.Abp.Domain.Entities
{
    public abstract class Entity<TKey>
    {
        protected Entity()
        {
        }

        protected Entity(TKey id)
        {
            Id = id;
        }

        public virtual TKey Id { get; protected set; }
    }

    public class EntityNotFoundException : Exception
    {
        public EntityNotFoundException(Type entityType, object id)
            : base($"There is no such an entity. Entity type: {entityType.FullName}, id: {id}")
        {
        }
    }
}

namespace Volo.Abp.Domain.Entities.Auditing
{
    public interface IFullAuditedObject
    {
        DateTime CreationTime { get; }
        Guid? CreatorId { get; }
        DateTime? LastModificationTime { get; }
        Guid? LastModifierId { get; }
        bool IsDeleted { get; }
        Guid? DeleterId { get; }
        DateTime? DeletionTime { get; }
    }

    public abstract class FullAuditedEntity<TKey> : Entity<TKey>, IFullAuditedObject
    {
        protected FullAuditedEntity()
        {
        }

        protected FullAuditedEntity(TKey id) : base(id)
        {
        }

        /// <summary>
        /// This is set when the object is built, while ABP's auditing sets the creation fields when
        /// the entity is first saved.
        /// </summary>
        public virtual DateTime CreationTime { get; protected set; } = DateTime.Now;
        public virtual Guid? CreatorId { get; protected set; }
        public virtual DateTime? LastModificationTime { get; protected set; }
        public virtual Guid? LastModifierId { get; protected set; }
        public virtual bool IsDeleted { get; protected set; }
        public virtual Guid? DeleterId { get; protected set; }
        public virtual DateTime? DeletionTime { get; protected set; }
    }

    public abstract class FullAuditedAggregateRoot<TKey> : FullAuditedEntity<TKey>, Data.IHasExtraProperties
    {
        protected FullAuditedAggregateRoot()
        {
        }

        protected FullAuditedAggregateRoot(TKey id) : base(id)
        {
        }

        public virtual Dictionary<string, object> ExtraProperties { get; protected set; } = new();

        public virtual string ConcurrencyStamp { get; set; } = Guid.NewGuid().ToString("N");
    }
}

namespace Volo.Abp.Data
{
    public interface IHasExtraProperties
    {
        Dictionary<string, object> ExtraProperties { get; }
    }

    public static class HasExtraPropertiesExtensions
    {
        public static T GetProperty<T>(this IHasExtraProperties source, string name)
        {
            return source.ExtraProperties.TryGetValue(name, out var value) && value != null
                ? (T)Convert.ChangeType(value, typeof(T))
                : default;
        }
    }
}

namespace Volo.Abp.Domain.Repositories
{
    using Volo.Abp.Domain.Entities;

    public interface IRepository<TEntity, TKey> where TEntity : Entity<TKey>
    {
        Task<IQueryable<TEntity>> GetQueryableAsync();
        Task<TEntity> InsertAsync(TEntity entity, bool autoSave = false);
        Task<TEntity> UpdateAsync(TEntity entity, bool autoSave = false);
        Task DeleteAsync(TKey id, bool autoSave = false);
        Task<TEntity> GetAsync(TKey id);
        Task<TEntity> FindAsync(TKey id);
        Task<TEntity> FindAsync(Expression<Func<TEntity, bool>> predicate);
    }
}

namespace Volo.Abp.MultiTenancy
{
    public interface IMultiTenant
    {
        Guid? TenantId { get; }
    }
}
