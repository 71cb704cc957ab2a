/*
 * Registers the AutoMapper mappings for the schedule module, grouped per entity. Each group
 * usually maps a create DTO and an update DTO onto the entity, and the entity onto its output DTO.
 * Many entities also get a map to the shared LookupDto, which fills DisplayName from one chosen
 * member. In the DTO-to-entity maps, Id, TenantId and, for some entities, audit, extra-property
 * and concurrency members are ignored. When a DTO is mapped onto an existing entity, those members
 * keep their current values; on a new instance they keep whatever the constructor set.
 * AutoMapper's configuration validation treats ignored members as handled rather than reporting
 * them unmapped.
 */
using AutoMapper;
using Volo.Abp.AutoMapper;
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
using Jalrinix.Schedule.ScheduleTemps;
using Jalrinix.Schedule.Schedules;
using Jalrinix.Schedule.WorkItemBusinesses;
using Jalrinix.Schedule.WorkItemFiles;
using Jalrinix.Schedule.WorkItemLabels;
using Jalrinix.Schedule.WorkItemParticipants;
using Jalrinix.Schedule.WorkItems;
namespace Jalrinix.Schedule;

/// <summary>
/// AutoMapper reads every map in the constructor once, when the profile is added to a mapper
/// configuration; order between maps does not matter.
/// </summary>
public class ScheduleApplicationAutoMapperProfile : Profile
{
    public ScheduleApplicationAutoMapperProfile()
    {
        // IgnoreFullAuditedObjectProperties from Volo.Abp.AutoMapper skips the creation,
        // modification and deletion audit members, so DTO values never overwrite them.
        CreateMap<ScheduleCycleCreateDto, ScheduleCycle>()
            .IgnoreFullAuditedObjectProperties()
            .Ignore(x => x.Id)
            .Ignore(x => x.TenantId);
        // Same ignore set as the create map. When called as Map(dto, existingCycle), Id, TenantId
        // and audit data stay as loaded and only matching-named members are overwritten.
        CreateMap<ScheduleCycleUpdateDto, ScheduleCycle>()
            .IgnoreFullAuditedObjectProperties()
            .Ignore(x => x.Id)
            .Ignore(x => x.TenantId);
        CreateMap<ScheduleCycle, ScheduleCycleDto>();

        // Generation instances follow the same pattern as cycles: audit members, Id and TenantId
        // are left to the entity.
        CreateMap<ScheduleGenerationInstanceCreateDto, ScheduleGenerationInstance>()
            .IgnoreFullAuditedObjectProperties()
            .Ignore(x => x.Id)
            .Ignore(x => x.TenantId);
        CreateMap<ScheduleGenerationInstanceUpdateDto, ScheduleGenerationInstance>()
            .IgnoreFullAuditedObjectProperties()
            .Ignore(x => x.Id)
            .Ignore(x => x.TenantId);
        CreateMap<ScheduleGenerationInstance, ScheduleGenerationInstanceDto>();

        // Besides audit members, Id and TenantId, this map also skips ExtraProperties,
        // ConcurrencyStamp and Imei. A client-sent ConcurrencyStamp therefore never replaces the
        // stored one.
        CreateMap<ScheduleCreateDto, ScheduleEntity>()
            .IgnoreFullAuditedObjectProperties()
            .Ignore(x => x.Id)
            .Ignore(x => x.TenantId)
            .Ignore(x => x.ExtraProperties)
            .Ignore(x => x.ConcurrencyStamp)
            .Ignore(x=>x.Imei);
        // Mirrors the create map, so an update leaves Imei, ExtraProperties and ConcurrencyStamp
        // as the entity already holds them.
        CreateMap<ScheduleUpdateDto, ScheduleEntity>()
            .IgnoreFullAuditedObjectProperties()
            .Ignore(x => x.Id)
            .Ignore(x => x.TenantId)
            .Ignore(x => x.ExtraProperties)
            .Ignore(x => x.ConcurrencyStamp)
            .Ignore(x=>x.Imei);
        CreateMap<ScheduleEntity, ScheduleDto>();

        // Only Id and TenantId are ignored here; every other destination member is filled by name
        // from the DTO.
        CreateMap<ScheduleParticipantCreateDto, ScheduleParticipant>()
            .Ignore(x => x.Id)
            .Ignore(x => x.TenantId);
        CreateMap<ScheduleParticipantUpdateDto, ScheduleParticipant>()
            .Ignore(x => x.Id)
            .Ignore(x => x.TenantId);
        CreateMap<ScheduleParticipant, ScheduleParticipantDto>();

        CreateMap<SchedulePlanningCreateDto, SchedulePlanning>()
            .Ignore(x => x.Id)
            .Ignore(x => x.TenantId);
        CreateMap<SchedulePlanningUpdateDto, SchedulePlanning>()
            .Ignore(x => x.Id)
            .Ignore(x => x.TenantId);
        CreateMap<SchedulePlanning, SchedulePlanningDto>();

        CreateMap<ScheduleLabelCreateDto, ScheduleLabel>()
            .Ignore(x => x.Id)
            .Ignore(x => x.TenantId);
        CreateMap<ScheduleLabelUpdateDto, ScheduleLabel>()
            .Ignore(x => x.Id)
            .Ignore(x => x.TenantId);
        CreateMap<ScheduleLabel, ScheduleLabelDto>();

        // Reminder configs skip the same extra members as ScheduleEntity apart from Imei.
        CreateMap<ScheduleRemindConfigCreateDto, ScheduleRemindConfig>()
            .IgnoreFullAuditedObjectProperties()
            .Ignore(x => x.Id)
            .Ignore(x => x.TenantId)
            .Ignore(x => x.ExtraProperties)
            .Ignore(x => x.ConcurrencyStamp);
        CreateMap<ScheduleRemindConfigUpdateDto, ScheduleRemindConfig>()
            .IgnoreFullAuditedObjectProperties()
            .Ignore(x => x.Id)
            .Ignore(x => x.TenantId)
            .Ignore(x => x.ExtraProperties)
            .Ignore(x => x.ConcurrencyStamp);
        CreateMap<ScheduleRemindConfig, ScheduleRemindConfigDto>();

        // Reminds ignore audit members, Id and TenantId, like cycles.
        CreateMap<ScheduleRemindCreateDto, ScheduleRemind>()
            .IgnoreFullAuditedObjectProperties()
            .Ignore(x => x.Id)
            .Ignore(x => x.TenantId);
        CreateMap<ScheduleRemindUpdateDto, ScheduleRemind>()
            .IgnoreFullAuditedObjectProperties()
            .Ignore(x => x.Id)
            .Ignore(x => x.TenantId);
        CreateMap<ScheduleRemind, ScheduleRemindDto>();

        // The seven ignored output members are not filled from WorkItem. After mapping they hold
        // their defaults unless calling code sets them.
        CreateMap<WorkItem, WorkItemOutputDto>()
            .Ignore(x => x.FileToken)
            .Ignore(x => x.UserName)
            .Ignore(x => x.Labels)
            .Ignore(x => x.ScheduleParticipantIds)
            .Ignore(x => x.BusinessType)
            .Ignore(x => x.BusinessId)
            .Ignore(x => x.BusinessExecId);
        // Work items skip the same members as ScheduleEntity on create, including Imei.
        CreateMap<WorkItemCreateDto, WorkItem>()
            .IgnoreFullAuditedObjectProperties()
            .Ignore(x => x.Id)
            .Ignore(x => x.TenantId)
            .Ignore(x => x.ExtraProperties)
            .Ignore(x => x.ConcurrencyStamp)
            .Ignore(x=>x.Imei);
        // Update keeps Imei, ExtraProperties, ConcurrencyStamp, audit members, Id and TenantId
        // from the existing work item.
        CreateMap<WorkItemUpdateDto, WorkItem>()
            .IgnoreFullAuditedObjectProperties()
            .Ignore(x => x.Id)
            .Ignore(x => x.TenantId)
            .Ignore(x => x.ExtraProperties)
            .Ignore(x => x.ConcurrencyStamp)
            .Ignore(x=>x.Imei);
        CreateMap<WorkItem, WorkItemDto>();

        // Work item participants, like schedule participants, ignore only Id and TenantId.
        CreateMap<WorkItemParticipantCreateDto, WorkItemParticipant>()
            .Ignore(x => x.Id)
            .Ignore(x => x.TenantId);
        CreateMap<WorkItemParticipantUpdateDto, WorkItemParticipant>()
            .Ignore(x => x.Id)
            .Ignore(x => x.TenantId);
        CreateMap<WorkItemParticipant, WorkItemParticipantDto>();

        // Work item businesses ignore audit members, Id and TenantId.
        CreateMap<WorkItemBusinessCreateDto, WorkItemBusiness>()
            .IgnoreFullAuditedObjectProperties()
            .Ignore(x => x.Id)
            .Ignore(x => x.TenantId);
        CreateMap<WorkItemBusinessUpdateDto, WorkItemBusiness>()
            .IgnoreFullAuditedObjectProperties()
            .Ignore(x => x.Id)
            .Ignore(x => x.TenantId);
        CreateMap<WorkItemBusiness, WorkItemBusinessDto>();

        // Work item labels ignore only Id and TenantId.
        CreateMap<WorkItemLabelCreateDto, WorkItemLabel>()
            .Ignore(x => x.Id)
            .Ignore(x => x.TenantId);
        CreateMap<WorkItemLabelUpdateDto, WorkItemLabel>()
            .Ignore(x => x.Id)
            .Ignore(x => x.TenantId);
        CreateMap<WorkItemLabel, WorkItemLabelDto>();
        
        // Schedule files and work item files share the audit-ignoring pattern.
        CreateMap<ScheduleFileCreateDto, ScheduleFile>()
            .IgnoreFullAuditedObjectProperties()
            .Ignore(x => x.Id)
            .Ignore(x => x.TenantId);
        CreateMap<ScheduleFileUpdateDto, ScheduleFile>()
            .IgnoreFullAuditedObjectProperties()
            .Ignore(x => x.Id)
            .Ignore(x => x.TenantId);
        CreateMap<ScheduleFile, ScheduleFileDto>();
        
        CreateMap<WorkItemFileCreateDto, WorkItemFile>()
            .IgnoreFullAuditedObjectProperties()
            .Ignore(x => x.Id)
            .Ignore(x => x.TenantId);
        CreateMap<WorkItemFileUpdateDto, WorkItemFile>()
            .IgnoreFullAuditedObjectProperties()
            .Ignore(x => x.Id)
            .Ignore(x => x.TenantId);
        CreateMap<WorkItemFile, WorkItemFileDto>();

                // Each lookup map sets only DisplayName explicitly; all other LookupDto members
                // are matched by name. Here the label text becomes the display name.
                CreateMap<WorkItemLabel, Jalrinix.Schedule.Shared.LookupDto<System.Guid?>>()
            .ForMember(dest => dest.DisplayName, opt => opt.MapFrom(src => src.Label));

        // The file token serves as the display name.
        CreateMap<WorkItemFile, Jalrinix.Schedule.Shared.LookupDto<System.Guid?>>()
            .ForMember(dest => dest.DisplayName, opt => opt.MapFrom(src => src.FileToken));

        // UserId is the source. AutoMapper converts it to DisplayName's type, so if DisplayName is
        // a string, a Guid becomes its string form.
        CreateMap<WorkItemParticipant, Jalrinix.Schedule.Shared.LookupDto<System.Guid?>>()
            .ForMember(dest => dest.DisplayName, opt => opt.MapFrom(src => src.UserId));

        // BusinessId is used as the display name, converted the same way.
        CreateMap<WorkItemBusiness, Jalrinix.Schedule.Shared.LookupDto<System.Guid?>>()
            .ForMember(dest => dest.DisplayName, opt => opt.MapFrom(src => src.BusinessId));

        // Work items show their Name.
        CreateMap<WorkItem, Jalrinix.Schedule.Shared.LookupDto<System.Guid?>>()
            .ForMember(dest => dest.DisplayName, opt => opt.MapFrom(src => src.Name));

        CreateMap<ScheduleLabel, Jalrinix.Schedule.Shared.LookupDto<System.Guid?>>()
            .ForMember(dest => dest.DisplayName, opt => opt.MapFrom(src => src.Label));

        // Like work item participants, the display name is the UserId.
        CreateMap<ScheduleParticipant, Jalrinix.Schedule.Shared.LookupDto<System.Guid?>>()
            .ForMember(dest => dest.DisplayName, opt => opt.MapFrom(src => src.UserId));

        CreateMap<ScheduleFile, Jalrinix.Schedule.Shared.LookupDto<System.Guid?>>()
            .ForMember(dest => dest.DisplayName, opt => opt.MapFrom(src => src.FileToken));

        // PlanStartTime is a time value; AutoMapper's default conversion decides its text form,
        // which follows the current culture for DateTime to string.
        CreateMap<SchedulePlanning, Jalrinix.Schedule.Shared.LookupDto<System.Guid?>>()
            .ForMember(dest => dest.DisplayName, opt => opt.MapFrom(src => src.PlanStartTime));

        // RemindRule is shown directly as the display name.
        CreateMap<ScheduleRemindConfig, Jalrinix.Schedule.Shared.LookupDto<System.Guid?>>()
            .ForMember(dest => dest.DisplayName, opt => opt.MapFrom(src => src.RemindRule));

        // The display name is the owning ScheduleId, not a readable name.
        CreateMap<ScheduleGenerationInstance, Jalrinix.Schedule.Shared.LookupDto<System.Guid?>>()
            .ForMember(dest => dest.DisplayName, opt => opt.MapFrom(src => src.ScheduleId));

        // The Cron member supplies the display name.
        CreateMap<ScheduleCycle, Jalrinix.Schedule.Shared.LookupDto<System.Guid?>>()
            .ForMember(dest => dest.DisplayName, opt => opt.MapFrom(src => src.Cron));

        // These types are reached through the UserBusinessTypes namespace prefix because no using
        // directive imports it. Only Id and TenantId are ignored.
        CreateMap<UserBusinessTypes.UserBusinessTypeCreateDto, UserBusinessTypes.UserBusinessType>()
            .Ignore(x => x.Id)
            .Ignore(x => x.TenantId);
        CreateMap<UserBusinessTypes.UserBusinessTypeUpdateDto, UserBusinessTypes.UserBusinessType>()
            .Ignore(x => x.Id)
            .Ignore(x => x.TenantId);
        CreateMap<UserBusinessTypes.UserBusinessType, UserBusinessTypes.UserBusinessTypeDto>();

        // Business type entities ignore audit members, Id and TenantId.
        CreateMap<BusinessTypeEntityCreateDto, BusinessTypeEntity>()
            .IgnoreFullAuditedObjectProperties()
            .Ignore(x => x.Id)
            .Ignore(x => x.TenantId);
        CreateMap<BusinessTypeEntityUpdateDto, BusinessTypeEntity>()
            .IgnoreFullAuditedObjectProperties()
            .Ignore(x => x.Id)
            .Ignore(x => x.TenantId);
        CreateMap<BusinessTypeEntity, BusinessTypeEntityDto>();
        // BusinessTypeName has no source on ScheduleBusiness and stays unset after mapping.
        CreateMap<ScheduleBusiness, ScheduleBusinessOutputDto>()
            .Ignore(x => x.BusinessTypeName);
        // Schedule business create and update maps ignore only Id and TenantId.
        CreateMap<ScheduleBusinessCreateDto, ScheduleBusiness>()
            .Ignore(x => x.Id)
            .Ignore(x => x.TenantId);
        CreateMap<ScheduleBusinessUpdateDto, ScheduleBusiness>()
            .Ignore(x => x.Id)
            .Ignore(x => x.TenantId);
        // The plain DTO also leaves BusinessTypeName unset, like the output DTO.
        CreateMap<ScheduleBusiness, ScheduleBusinessDto>()
            .Ignore(x => x.BusinessTypeName);
        // Schedule templates skip audit members, Id, TenantId, ExtraProperties and
        // ConcurrencyStamp.
        CreateMap<ScheduleTempCreateDto, ScheduleTemp>()
            .IgnoreFullAuditedObjectProperties()
            .Ignore(x => x.Id)
            .Ignore(x => x.TenantId)
            .Ignore(x => x.ExtraProperties)
            .Ignore(x => x.ConcurrencyStamp);
        CreateMap<ScheduleTempUpdateDto, ScheduleTemp>()
            .IgnoreFullAuditedObjectProperties()
            .Ignore(x => x.Id)
            .Ignore(x => x.TenantId)
            .Ignore(x => x.ExtraProperties)
            .Ignore(x => x.ConcurrencyStamp);
        CreateMap<ScheduleTemp, ScheduleTempDto>();
        // Only Id is ignored, so a TenantId member on these template types, if any, would be
        // copied by name.
        CreateMap<ScheduleBusinessTempCreateDto, ScheduleBusinessTemp>()
            .Ignore(x => x.Id);
        CreateMap<ScheduleBusinessTempUpdateDto, ScheduleBusinessTemp>()
            .Ignore(x => x.Id);
        CreateMap<ScheduleBusinessTemp, ScheduleBusinessTempDto>();
        // Work item templates likewise ignore only Id.
        CreateMap<WorkItemTempCreateDto, WorkItemTemp>()
            .Ignore(x => x.Id);
        CreateMap<WorkItemTempUpdateDto, WorkItemTemp>()
            .Ignore(x => x.Id);
        CreateMap<WorkItemTemp, WorkItemTempDto>();
        // Nested members are mapped using whichever maps in this profile match their source and
        // destination types. A nested type pair with no map fails at configuration validation or
        // at mapping time.
        CreateMap<ScheduleTempWithNavigationProperties, ScheduleTempWithNavigationPropertiesDto>();
        // Business templates use their BusinessType as display name.
        CreateMap<ScheduleBusinessTemp, Jalrinix.Schedule.Shared.LookupDto<System.Guid?>>()
            .ForMember(dest => dest.DisplayName, opt => opt.MapFrom(src => src.BusinessType));
        CreateMap<WorkItemTemp, Jalrinix.Schedule.Shared.LookupDto<System.Guid?>>()
            .ForMember(dest => dest.DisplayName, opt => opt.MapFrom(src => src.Name));
        // Namespace-qualified like UserBusinessTypes. Id and TenantId are ignored on create and
        // update.
        CreateMap<ScheduleTempUses.ScheduleTempUseCreateDto, ScheduleTempUses.ScheduleTempUse>()
            .Ignore(x => x.Id)
            .Ignore(x => x.TenantId);
        CreateMap<ScheduleTempUses.ScheduleTempUseUpdateDto, ScheduleTempUses.ScheduleTempUse>()
            .Ignore(x => x.Id)
            .Ignore(x => x.TenantId);
        CreateMap<ScheduleTempUses.ScheduleTempUse, ScheduleTempUses.ScheduleTempUseDto>();
    }
}
