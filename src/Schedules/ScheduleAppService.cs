/*
 * Application service that reads, creates, updates and deletes schedules for the current caller,
 * filtering queries by the value from GetImei and by an optional user id. Queries that need
 * related data receive flattened rows from the repository, each pairing a ScheduleEntity with at
 * most one file, label, participant, work item, business type, planning record and remind config.
 * GenerateScheduleOutputDto folds the rows of one schedule into a single ScheduleOutputDto. Before
 * any rows are mapped, CheckUser is called with the owner and participant ids, and a false result
 * returns an empty result. Creating a schedule writes the schedule, its related records and a
 * matching work item, then flushes the unit of work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalrinix.AbpExtensions.Users;
using Jalrinix.Schedule.BusinessTypeEntities;
using Jalrinix.Schedule.Permissions;
using Jalrinix.Schedule.ScheduleBusinesses;
using Jalrinix.Schedule.ScheduleCycles;
using Jalrinix.Schedule.ScheduleFiles;
using Jalrinix.Schedule.ScheduleLabels;
using Jalrinix.Schedule.ScheduleParticipants;
using Jalrinix.Schedule.ScheduleRemindConfigs;
using Jalrinix.Schedule.Schedules;
using Jalrinix.Schedule.SchedulePlannings;
using Jalrinix.Schedule.WorkItems;
using JetBrains.Annotations;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Users;
using Jalrinix.AbpExtensions.Users.Mapping;
using IObjectMapper = Volo.Abp.ObjectMapping.IObjectMapper;

namespace Jalrinix.Schedule.Schedules
{
    /// <summary>
    /// Enabling RemoteService lets ABP expose the public methods as HTTP endpoints; only
    /// UpdateAsync carries its own permission attribute here.
    /// </summary>
    [RemoteService(IsEnabled = true)]
    public class ScheduleAppService : ScheduleAppBaseService, IScheduleAppService
    {
        /// <summary>
        /// Schedule, cycle, planning and remind-config rows are written through repositories, while
        /// files, labels, participants, business types and work items go through their own
        /// application services.
        /// </summary>
        private readonly IScheduleRepository _scheduleRepository;
        private readonly IScheduleCycleRepository _scheduleCycleRepository;
        private readonly ISchedulePlanningRepository _schedulePlanningRepository;
        private readonly IScheduleRemindConfigRepository _scheduleRemindConfigRepository;
        private readonly IScheduleFileAppService _scheduleFileAppService;
        private readonly IScheduleLabelAppService _scheduleLabelAppService;
        private readonly IScheduleParticipantAppService _scheduleParticipantAppService;
        private readonly IScheduleBusinessAppService _scheduleBusinessAppService;
        private readonly IWorkItemAppService _workItemAppService;
        private readonly IBusinessTypeEntityAppService _businessTypeEntityAppService;
        private readonly IUserMapper _userMapper;

        /// <summary>
        /// All dependencies come from dependency injection and are stored unchanged for the
        /// service's lifetime.
        /// </summary>
        public ScheduleAppService(
            IScheduleRepository scheduleRepository,
            IScheduleCycleRepository scheduleCycleRepository,
            ISchedulePlanningRepository schedulePlanningRepository,
            IScheduleRemindConfigRepository scheduleRemindConfigRepository,
            IScheduleFileAppService scheduleFileAppService,
            IScheduleLabelAppService scheduleLabelAppService,
            IScheduleParticipantAppService scheduleParticipantAppService,
            IScheduleBusinessAppService scheduleBusinessAppService,
            IWorkItemAppService workItemAppService,
            IBusinessTypeEntityAppService businessTypeEntityAppService,
            IUserMapper userMapper
        )
        {
            _scheduleRepository = scheduleRepository;
            _scheduleCycleRepository = scheduleCycleRepository;
            _schedulePlanningRepository = schedulePlanningRepository;
            _scheduleRemindConfigRepository = scheduleRemindConfigRepository;
            _scheduleFileAppService = scheduleFileAppService;
            _scheduleLabelAppService = scheduleLabelAppService;
            _scheduleParticipantAppService = scheduleParticipantAppService;
            _scheduleBusinessAppService = scheduleBusinessAppService;
            _workItemAppService = workItemAppService;
            _businessTypeEntityAppService = businessTypeEntityAppService;
            _userMapper = userMapper;
        }

        public virtual async Task<ScheduleOutputDto> GetScheduleByIdAsync(Guid id)
        {
            // One schedule id can yield several rows, one per combination of related records, so
            // the result is a list.
            var schedules = await _scheduleRepository.GetWithNavigationPropertiesAsync(id);
            var scheduleOutput = new ScheduleOutputDto();
            // With no rows, an empty ScheduleOutputDto is returned rather than null or an error.
            if (schedules.Count > 0)
            {
                var userIds = new List<Guid>();
                // Ids are collected only when the schedule has an owner; with no owner the list
                // stays empty and CheckUser receives an empty list.
                if (schedules[0].ScheduleEntity.UserId.HasValue)
                {
                    userIds.Add(schedules[0].ScheduleEntity.UserId.Value);
                    // The owner is added first, then distinct participant ids; the owner is not
                    // removed from the participant ids, so it can appear twice.
                    userIds.AddRange(schedules.Where(x => x.ScheduleParticipant != null).Select(x => x.ScheduleParticipant.UserId).Distinct());
                }

                // A failed check returns the blank DTO, so callers cannot tell a refused request
                // from a missing schedule.
                if (!CheckUser(userIds, schedules[0].ScheduleEntity.Imei))
                {
                    return scheduleOutput;
                }

                // The user lookup covers every collected id in one call, and its results are used
                // to resolve the owner's display name.
                var userModels = await _userMapper.MapByIdsAsync(userIds.ToArray());
                scheduleOutput = await GenerateScheduleOutputDto(schedules, userModels);
            }

            return scheduleOutput;
        }

        public virtual async Task<PagedResultDto<ScheduleDto>> GetListAsync(GetSchedulesInput input)
        {
            // The count and the page query take the same filters, so TotalCount matches the
            // filtered set while Items holds only the requested page.
            var totalCount = await _scheduleRepository.GetCountAsync(
                input.FilterText,
                input.Name,
                input.Description,
                input.UserId,
                GetImei(),
                input.CreateTimeMin,
                input.CreateTimeMax,
                input.Status);

            var items = await _scheduleRepository.GetListAsync(
                input.FilterText,
                input.Name,
                input.Description,
                input.UserId,
                GetImei(),
                input.CreateTimeMin,
                input.CreateTimeMax,
                input.Status,
                input.Sorting,
                input.MaxResultCount,
                input.SkipCount);

            // Plain entities are mapped straight to ScheduleDto without related records or user
            // names.
            return new PagedResultDto<ScheduleDto>
            {
                TotalCount = totalCount,
                Items = ObjectMapper.Map<List<ScheduleEntity>, List<ScheduleDto>>(items)
            };
        }

        public virtual async Task<PagedResultDto<ScheduleOutputDto>> GetScheduleForDayAsync(GetScheduleForDayInput input)
        {
            var scheduleOutputDtos = new List<ScheduleOutputDto>();
            // This count and the list below both pass the plan-start-time range, with name,
            // description and create-time filters left null.
            var totalCount = await _scheduleRepository.GetCountWithNavigationPropertiesAsync(
                null,
                null,
                null,
                input.UserId,
                GetImei(),
                null,
                null,
                input.PlanStartTimeMin,
                input.PlanStartTimeMax);

            //首页当天查询
            var items = await _scheduleRepository.GetListWithNavigationPropertiesAsync(
                null,
                null,
                null,
                input.UserId,
                GetImei(),
                null,
                null,
                input.PlanStartTimeMin,
                input.PlanStartTimeMax,
                sorting: input.Sorting,
                maxResultCount: input.MaxResultCount,
                skipCount: input.SkipCount);

            // Rows are reduced to their schedule entities to read owner data and to collect the
            // distinct schedule ids below.
            var scheduleList = items.Select(x => x.ScheduleEntity).ToList();

            if (scheduleList.Count > 0)
            {
                var userIds = new List<Guid>();
                // Only the first row's owner is taken; participant ids, however, are gathered from
                // every row on the page.
                if (scheduleList[0].UserId.HasValue)
                {
                    userIds.Add(scheduleList[0].UserId.Value);
                    var participantIdList = items.Where(x => x.ScheduleParticipant != null).Select(x => x.ScheduleParticipant).Select(x => x.UserId).Distinct().ToList();
                    userIds.AddRange(participantIdList);
                }

                // CheckUser is called once with the first row's Imei; a false result empties the
                // whole page and reports a count of zero.
                if (!CheckUser(userIds, scheduleList[0].Imei))
                {
                    return new PagedResultDto<ScheduleOutputDto>
                    {
                        TotalCount = 0,
                        Items = scheduleOutputDtos
                    };
                }

                // Distinct keeps the order in which ids first appear, so output order follows the
                // repository's sorting.
                var scheduleIds = scheduleList.Select(x => x.Id).Distinct();
                //获取计划关联下的所有用户Map
                var userModels = await _userMapper.MapByIdsAsync(userIds.ToArray());
                // For each schedule id, the rows sharing that id are regrouped and folded into one
                // DTO. For example, rows A,A,B give two DTOs: A built from two rows and B from
                // one.
                foreach (var scheduleId in scheduleIds)
                {
                    var schedule = items.Where(x => x.ScheduleEntity.Id == scheduleId).ToList();


                    var scheduleOutput = await GenerateScheduleOutputDto(schedule, userModels);
                    scheduleOutputDtos.Add(scheduleOutput);
                }
            }

            return new PagedResultDto<ScheduleOutputDto>
            {
                TotalCount = totalCount,
                Items = scheduleOutputDtos
            };
        }


        /// <summary>
        /// Builds one ScheduleOutputDto from rows that all belong to the same schedule; scalar
        /// fields come from the first row and list fields gather the non-null related records from
        /// every row.
        /// </summary>
        private async Task<ScheduleOutputDto> GenerateScheduleOutputDto(List<ScheduleWithNavigationProperties> schedules, IList<UserDataDto> userDataDtos)
        {
            var scheduleOutput = new ScheduleOutputDto();
            // An empty row list yields a blank DTO.
            if (schedules.Count > 0)
            {
                scheduleOutput.Id = schedules[0].ScheduleEntity.Id;
                scheduleOutput.Name = schedules[0].ScheduleEntity.Name;
                scheduleOutput.Description = schedules[0].ScheduleEntity.Description;
                scheduleOutput.UserId = schedules[0].ScheduleEntity.UserId;
                // UserName stays unset when the owner has no entry among the mapped users.
                if (userDataDtos.Count > 0)
                {
                    var user = userDataDtos.FirstOrDefault(x => x.Id == schedules[0].ScheduleEntity.UserId);
                    if (user != null)
                    {
                        scheduleOutput.UserName = user.Name;
                    }
                }

                scheduleOutput.CreateTime = schedules[0].ScheduleEntity.CreateTime;
                scheduleOutput.Status = schedules[0].ScheduleEntity.Status;
                scheduleOutput.Priority = schedules[0].ScheduleEntity.Priority;
                // Each file token is converted to a string. Labels, participant ids, work items
                // and business types below are not deduplicated, so a value repeated across joined
                // rows stays repeated.
                scheduleOutput.FileToken = schedules.Where(x => x.ScheduleFile != null).Select(x => x.ScheduleFile).Select(x => x.FileToken.ToString()).ToList();
                scheduleOutput.Labels = schedules.Where(x => x.ScheduleLabel != null).Select(x => x.ScheduleLabel).Select(x => x.Label).ToList();
                scheduleOutput.ScheduleParticipantIds = schedules.Where(x => x.ScheduleParticipant != null).Select(x => x.ScheduleParticipant).Select(x => x.UserId).ToList();
                scheduleOutput.WorkItemOutputDtos = ObjectMapper.Map<List<WorkItem>, List<WorkItemOutputDto>>(schedules.Where(x => x.WorkItem != null).Select(x => x.WorkItem).ToList());
                // Planning fields are read from the first row without a null test, so that row
                // must carry a SchedulePlanning.
                scheduleOutput.PlanStartTime = schedules[0].SchedulePlanning.PlanStartTime;
                scheduleOutput.PlanEndTime = schedules[0].SchedulePlanning.PlanEndTime;
                scheduleOutput.ActualStartTime = schedules[0].SchedulePlanning.ActualStartTime;
                scheduleOutput.ActualEndTime = schedules[0].SchedulePlanning.ActualEndTime;
                // A missing remind config gives an empty string rather than null.
                scheduleOutput.RemindRule = schedules[0].ScheduleRemindConfig == null ? "" : schedules[0].ScheduleRemindConfig.RemindRule;
                scheduleOutput.BusinessTypes = ObjectMapper.Map<List<ScheduleBusiness>, List<ScheduleBusinessOutputDto>>(
                    schedules.Where(x => x.ScheduleBusiness != null).Select(x => x.ScheduleBusiness).ToList());
                // Business type names are resolved one key at a time, each awaited in turn, so the
                // number of lookups equals the number of business type rows.
                foreach (var item in scheduleOutput.BusinessTypes)
                {
                    item.BusinessTypeName = await _businessTypeEntityAppService.GetBusinessTypeNameByKey(item.BusinessType);
                }
            }

            return scheduleOutput;
        }

        /// <summary>
        /// Follows the same flow as GetScheduleForDayAsync, but the count and list queries pass
        /// only the user id and Imei filters plus paging.
        /// </summary>
        public virtual async Task<PagedResultDto<ScheduleOutputDto>> GetScheduleForPlanStartTimeIsNullAsync(GetScheduleForPlanStartTimeIsNullInput input)
        {
            var scheduleOutputDtos = new List<ScheduleOutputDto>();
            var totalCount = await _scheduleRepository.GetCountWithNavigationPropertiesAsync(
                null,
                null,
                null,
                input.UserId,
                GetImei());
            //首页查询收集箱
            var items = await _scheduleRepository.GetListWithNavigationPropertiesAsync(
                null,
                null,
                null,
                input.UserId,
                GetImei(),
                sorting: input.Sorting,
                maxResultCount: input.MaxResultCount,
                skipCount: input.SkipCount);
            var scheduleList = items.Select(x => x.ScheduleEntity).ToList();

            if (scheduleList.Count > 0)
            {
                var userIds = new List<Guid>();
                if (scheduleList[0].UserId.HasValue)
                {
                    userIds.Add(scheduleList[0].UserId.Value);
                    var participantIdList = items.Where(x => x.ScheduleParticipant != null).Select(x => x.ScheduleParticipant).Select(x => x.UserId).Distinct().ToList();
                    userIds.AddRange(participantIdList);
                }

                // As in the day query, a failed check on the first row's owner and Imei returns an
                // empty page with a zero count.
                if (!CheckUser(userIds, scheduleList[0].Imei))
                {
                    return new PagedResultDto<ScheduleOutputDto>
                    {
                        TotalCount = 0,
                        Items = scheduleOutputDtos
                    };
                }

                // Rows are regrouped per schedule id exactly as in the day query, with one user
                // lookup shared by every schedule on the page.
                var scheduleIds = scheduleList.Select(x => x.Id).Distinct();
                var userModels = await _userMapper.MapByIdsAsync(userIds.ToArray());
                foreach (var scheduleId in scheduleIds)
                {
                    var schedule = items.Where(x => x.ScheduleEntity.Id == scheduleId).ToList();

                    var scheduleOutput = await GenerateScheduleOutputDto(schedule, userModels);
                    scheduleOutputDtos.Add(scheduleOutput);
                }
            }


            return new PagedResultDto<ScheduleOutputDto>
            {
                TotalCount = totalCount,
                Items = scheduleOutputDtos
            };
        }

        /// <summary>
        /// Reads a single schedule without related records and without calling CheckUser; the
        /// repository's GetAsync reports a missing id instead of returning null.
        /// </summary>
        public virtual async Task<ScheduleDto> GetAsync(Guid id)
        {
            var schedule = await _scheduleRepository.GetAsync(id);
            return ObjectMapper.Map<ScheduleEntity, ScheduleDto>(schedule);
        }

        /// <summary>
        /// Deletion is silent: a missing schedule or a failed CheckUser simply leaves nothing
        /// deleted and raises no error.
        /// </summary>
        public virtual async Task DeleteAsync(Guid id)
        {
            var schedule = await _scheduleRepository.FindAsync(id);
            // An owner-less schedule is checked with an empty id list plus its Imei.
            if (schedule != null && CheckUser(schedule.UserId.HasValue ? new List<Guid> { schedule.UserId.Value } : new List<Guid>(), schedule.Imei))
            {
                await _scheduleRepository.DeleteAsync(id);
            }
        }

        public virtual async Task<ScheduleDto> CreateAsync(ScheduleCreateDto input)
        {
            // The owner is the current user and may be null; that decides below whether
            // participants are stored.
            var userId = CurrentUser.Id;
            // Without a name, the first twelve characters of the description are used. For
            // example, a 20-character description gives a 12-character name, while "Buy milk" (8
            // characters) is used whole.
            if (input.Name.IsNullOrEmpty())
            {
                int wordCount = 12;
                if (input.Description.Length < wordCount)
                {
                    wordCount = input.Description.Length;
                }

                input.Name = input.Description.Substring(0, wordCount);
            }

            // New schedules always start as NotStarted and take the caller's Imei, regardless of
            // the input.
            ScheduleEntity schedule = new ScheduleEntity(GuidGenerator.Create(),
                input.Name,
                input.Description,
                userId,
                input.CreateTime,
                ScheduleStatus.NotStarted,
                input.Priority,
                GetImei()
            );
            schedule.TenantId = CurrentTenant.Id;
            // Passing true saves the schedule at once, so its row exists before the dependent
            // records that point to its id are written.
            schedule = await _scheduleRepository.InsertAsync(schedule, true);
            if (input.FileToken != null && input.FileToken.Count > 0)
            {
                await _scheduleFileAppService.AddScheduleFileListAsync(schedule.Id, input.FileToken);
            }

            if (input.Labels != null && input.Labels.Count > 0)
            {
                await _scheduleLabelAppService.AddScheduleLabelListAsync(schedule.Id, input.Labels);
            }

            // With no business types supplied, a single default entry with a fixed key is put in
            // their place, so the list below always has at least one entry.
            if (input.BusinessTypes == null || input.BusinessTypes.Count == 0)
            {
                input.BusinessTypes = new List<BusinessCreateDto>();
                input.BusinessTypes.Add(new BusinessCreateDto()
                {
                    BusinessType = "suishouji"
                });
            }

            await _scheduleBusinessAppService.AddScheduleBusinessListAsync(schedule.Id, input.BusinessTypes);

            // A planning record is always created, even when both plan times are null; the actual
            // start and end times begin as null.
            SchedulePlanning schedulePlanning = new SchedulePlanning(
                GuidGenerator.Create(),
                schedule.Id,
                input.PlanStartTime,
                input.PlanEndTime,
                null,
                null
            );
            schedulePlanning.TenantId = CurrentTenant.Id;
            await _schedulePlanningRepository.InsertAsync(schedulePlanning);
            // A remind config is written only when a rule is given, and it carries the input
            // create time and the owner id.
            if (!input.RemindRule.IsNullOrEmpty())
            {
                ScheduleRemindConfig scheduleRemindConfig = new ScheduleRemindConfig(GuidGenerator.Create(),
                    schedule.Id,
                    input.RemindRule,
                    input.CreateTime,
                    userId);
                scheduleRemindConfig.TenantId = CurrentTenant.Id;
                await _scheduleRemindConfigRepository.InsertAsync(scheduleRemindConfig);
            }

            // Participants are stored only when the caller has a user id.
            if (userId.HasValue && input.ScheduleParticipantIds != null && input.ScheduleParticipantIds.Count > 0)
            {
                await _scheduleParticipantAppService.AddScheduleParticipantListAsync(schedule.Id, input.ScheduleParticipantIds);
            }

            // Each new schedule gets a companion work item that copies its name, description,
            // owner, create time, files, participants and labels.
            var workItemCreate = new WorkItemCreateDto
            {
                Name = schedule.Name,
                Description = schedule.Description,
                ScheduleId = schedule.Id,
                IsCompleted = false,
                UserId = schedule.UserId,
                CreateTime = schedule.CreateTime,
                FileToken = input.FileToken,
                ScheduleParticipantIds = input.ScheduleParticipantIds,
                Labels = input.Labels
            };
            // The work item takes only the first business type, which exists even when the input
            // had none because of the default added above.
            if (input.BusinessTypes.Count > 0)
            {
                workItemCreate.BusinessType = input.BusinessTypes[0].BusinessType;
            }

            await _workItemAppService.CreateAsync(workItemCreate);
            // Flushes the inserts still pending in the current unit of work, so all rows are
            // stored before the DTO is returned.
            await UnitOfWorkManager.Current.SaveChangesAsync();
            return ObjectMapper.Map<ScheduleEntity, ScheduleDto>(schedule);
        }

        [Authorize(SchedulePermissions.Schedules.Edit)]
        public virtual async Task<ScheduleDto> UpdateAsync(Guid id, ScheduleUpdateDto input)
        {
            // GetId requires an authenticated user, and GetAsync requires the schedule to exist;
            // only the owner may apply changes.
            var userId = CurrentUser.GetId();
            var schedule = await _scheduleRepository.GetAsync(id);
            if (schedule.UserId.Equals(userId))
            {
                // The input is mapped onto the loaded entity in place, and then the entity is
                // saved.
                ObjectMapper.Map(input, schedule);
                schedule = await _scheduleRepository.UpdateAsync(schedule);
                // These calls only add files, labels, participants and business types; this method
                // issues no removals itself, and empty or null lists are skipped.
                if (input.FileToken != null && input.FileToken.Count > 0)
                {
                    await _scheduleFileAppService.AddScheduleFileListAsync(schedule.Id, input.FileToken);
                }

                if (input.Labels != null && input.Labels.Count > 0)
                {
                    await _scheduleLabelAppService.AddScheduleLabelListAsync(schedule.Id, input.Labels);
                }

                if (input.ScheduleParticipantIds != null && input.ScheduleParticipantIds.Count > 0)
                {
                    await _scheduleParticipantAppService.AddScheduleParticipantListAsync(schedule.Id, input.ScheduleParticipantIds);
                }

                if (input.BusinessTypes != null && input.BusinessTypes.Count > 0)
                {
                    await _scheduleBusinessAppService.AddScheduleBusinessListAsync(schedule.Id, input.BusinessTypes);
                }

                //日程规划信息更新
                var schedulePlanning = await _schedulePlanningRepository.FindAsync(x => x.ScheduleId == schedule.Id);
                // Plan times are overwritten from the input, including with null values, and only
                // when a planning record already exists.
                if (schedulePlanning != null)
                {
                    schedulePlanning.PlanStartTime = input.PlanStartTime;
                    schedulePlanning.PlanEndTime = input.PlanEndTime;
                    await _schedulePlanningRepository.UpdateAsync(schedulePlanning);
                }

                return ObjectMapper.Map<ScheduleEntity, ScheduleDto>(schedule);
            }

            // A caller who is not the owner gets null rather than an error.
            return null;
        }
    }
}
