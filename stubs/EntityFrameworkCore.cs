// Stand-in for ABP's EF Core integration (Volo.Abp.EntityFrameworkCore): a repository on a DbContext and a default repository for every entity of it.
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;

namespace Volo.Abp.EntityFrameworkCore;

public class EfCoreRepository<TDbContext, TEntity, TKey> : IRepository<TEntity, TKey>, ITransientDependency
    where TDbContext : DbContext
    where TEntity : Entity<TKey>
{
    public EfCoreRepository(TDbContext dbContext)
    {
        DbContext = dbContext;
    }

    protected TDbContext DbContext { get; }

    public virtual Task<IQueryable<TEntity>> GetQueryableAsync()
    {
        return Task.FromResult<IQueryable<TEntity>>(DbContext.Set<TEntity>());
    }

    /// <summary>
    /// This saves at once and ignores autoSave; ABP saves here only when autoSave is true.
    /// </summary>
    public virtual async Task<TEntity> InsertAsync(TEntity entity, bool autoSave = false)
    {
        await DbContext.Set<TEntity>().AddAsync(entity);
        await DbContext.SaveChangesAsync();
        return entity;
    }

    public virtual async Task<TEntity> UpdateAsync(TEntity entity, bool autoSave = false)
    {
        DbContext.Update(entity);
        await DbContext.SaveChangesAsync();
        return entity;
    }

    public virtual async Task DeleteAsync(TKey id, bool autoSave = false)
    {
        var entity = await FindAsync(id);
        if (entity != null)
        {
            // This removes the row even for full-audited entities, which ABP only marks as
            // IsDeleted.
            DbContext.Remove(entity);
            await DbContext.SaveChangesAsync();
        }
    }

    public virtual async Task<TEntity> GetAsync(TKey id)
    {
        return await FindAsync(id) ?? throw new EntityNotFoundException(typeof(TEntity), id);
    }

    public virtual async Task<TEntity> FindAsync(TKey id)
    {
        return await DbContext.Set<TEntity>().FindAsync(id);
    }

    public virtual Task<TEntity> FindAsync(Expression<Func<TEntity, bool>> predicate)
    {
        return DbContext.Set<TEntity>().FirstOrDefaultAsync(predicate);
    }
}

public static class AbpEfCoreServiceCollectionExtensions
{
    public static IServiceCollection AddAbpDbContext<TDbContext>(this IServiceCollection services, Action<DbContextOptionsBuilder> optionsAction)
        where TDbContext : DbContext
    {
        services.AddDbContext<TDbContext>(optionsAction);
        services.AddScoped<DbContext>(sp => sp.GetRequiredService<TDbContext>());
        var entityTypes = typeof(TDbContext).GetProperties()
            .Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(DbSet<>))
            .Select(p => p.PropertyType.GenericTypeArguments[0]);
        foreach (var entityType in entityTypes)
        {
            services.AddTransient(typeof(IRepository<,>).MakeGenericType(entityType, typeof(Guid)),
                typeof(EfCoreRepository<,,>).MakeGenericType(typeof(TDbContext), entityType, typeof(Guid)));
        }

        return services;
    }
}
