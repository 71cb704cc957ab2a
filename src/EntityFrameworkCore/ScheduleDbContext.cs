/*
 * Defines the EF Core model for the schedule feature: one DbSet per entity, which is how EF Core
 * discovers each type, plus adjustments applied after the base configuration. OnModelCreating
 * excludes ExtraProperties from mapping on every type that carries it, and seeds one
 * BusinessTypeEntity row.
 */
using Jalrinix.Schedule.BusinessTypeEntities;
using Jalrinix.Schedule.ScheduleBusinesses;
using Jalrinix.Schedule.ScheduleCycles;
using Jalrinix.Schedule.ScheduleFiles;
using Jalrinix.Schedule.ScheduleGenerationInstances;
using Jalrinix.Schedule.ScheduleLabels;
using Jalrinix.Schedule.ScheduleParticipants;
using Jalrinix.Schedule.SchedulePlannings;
using Jalrinix.Schedule.ScheduleRemindConfigs;
using Jalrinix.Schedule.ScheduleReminds;
using Jalrinix.Schedule.ScheduleTempUses;
using Jalrinix.Schedule.ScheduleTemps;
using Jalrinix.Schedule.Schedules;
using Jalrinix.Schedule.UserBusinessTypes;
using Jalrinix.Schedule.WorkItemBusinesses;
using Jalrinix.Schedule.WorkItemFiles;
using Jalrinix.Schedule.WorkItemLabels;
using Jalrinix.Schedule.WorkItemParticipants;
using Jalrinix.Schedule.WorkItems;
using Microsoft.EntityFrameworkCore;
using Volo.Abp.Data;

namespace Jalrinix.Schedule.EntityFrameworkCore;

public class ScheduleDbContext : DbContext
{
    public DbSet<ScheduleEntity> Schedules { get; set; }
    public DbSet<ScheduleCycle> ScheduleCycles { get; set; }
    public DbSet<ScheduleGenerationInstance> ScheduleGenerationInstances { get; set; }
    public DbSet<ScheduleParticipant> ScheduleParticipants { get; set; }
    public DbSet<SchedulePlanning> SchedulePlannings { get; set; }
    public DbSet<ScheduleLabel> ScheduleLabels { get; set; }
    public DbSet<ScheduleRemindConfig> ScheduleRemindConfigs { get; set; }
    public DbSet<ScheduleRemind> ScheduleReminds { get; set; }
    public DbSet<ScheduleFile> ScheduleFiles { get; set; }
    public DbSet<ScheduleBusiness> ScheduleBusinesses { get; set; }
    public DbSet<WorkItem> WorkItems { get; set; }
    public DbSet<WorkItemParticipant> WorkItemParticipants { get; set; }
    public DbSet<WorkItemBusiness> WorkItemBusinesses { get; set; }
    public DbSet<WorkItemLabel> WorkItemLabels { get; set; }
    public DbSet<WorkItemFile> WorkItemFiles { get; set; }
    public DbSet<UserBusinessType> UserBusinessTypes { get; set; }
    public DbSet<BusinessTypeEntity> BusinessTypeEntities { get; set; }
    public DbSet<ScheduleTemp> ScheduleTemps { get; set; }
    public DbSet<ScheduleBusinessTemp> ScheduleBusinessTemps { get; set; }
    public DbSet<WorkItemTemp> WorkItemTemps { get; set; }
    public DbSet<ScheduleTempUse> ScheduleTempUses { get; set; }

    /// <summary>
    /// Takes options typed to this context, which supply the database provider and connection
    /// settings.
    /// </summary>
    public ScheduleDbContext(DbContextOptions<ScheduleDbContext> options) : base(options)
    {
    }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        base.OnModelCreating(modelBuilder);

        // The entity types here include those found from the DbSet properties before this method
        // runs. Any type implementing IHasExtraProperties has ExtraProperties ignored, so no
        // column or conversion is needed for it.
        foreach (var entityType in modelBuilder.Model.GetEntityTypes().Where(x => typeof(IHasExtraProperties).IsAssignableFrom(x.ClrType)))
        {
            modelBuilder.Entity(entityType.ClrType).Ignore(nameof(IHasExtraProperties.ExtraProperties));
        }

        // HasData seeds a single row under a fixed Id, matching the anonymous object's members to
        // entity properties by name. Keeping Id and CreationTime constant means the seed looks
        // unchanged to migrations on each build.
        modelBuilder.Entity<BusinessTypeEntity>().HasData(new
        {
            Id = new Guid("3a0f6c1e-5b1d-4c8e-9a57-1f2d3c4b5a60"),
            Key = BusinessTypeEntityConsts.GetBaseBusinessType(),
            Name = "随手记",
            CreationTime = new DateTime(2024, 1, 1),
            IsDeleted = false
        });
    }
}
