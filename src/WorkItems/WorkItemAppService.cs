/*
 * Serves the work items of schedules: paged listing, fetch, create, update, delete and a grouped
 * per-schedule view. Creating stores the work item, then hands files, labels and participants to
 * their own app services and stores a business link record. The grouped view reads rows that join
 * each work item with its schedule, participant, file, label and business data, then folds them
 * into one DTO per work item. Delete and the grouped view use CheckUser from the base class, while
 * update requires the current user to own the item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using Jalrinix.AbpExtensions.Users;
using Jalrinix.AbpExtensions.Users.Mapping;
using Jalrinix.Schedule.BusinessTypeEntities;
using Jalrinix.Schedule.Schedules;
using Jalrinix.Schedule.WorkItemBusinesses;
using Jalrinix.Schedule.WorkItemFiles;
using Jalrinix.Schedule.WorkItemLabels;
using Jalrinix.Schedule.WorkItemParticipants;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Users;

namespace Jalrinix.Schedule.WorkItems;

[RemoteService(IsEnabled = true)]
public class WorkItemAppService : ScheduleAppBaseService, IWorkItemAppService
{
    /// <summary>
    /// Used only by CreateAsync, to fetch the base business type when input names none.
    /// </summary>
    private readonly IBusinessTypeEntityAppService _businessTypeEntityAppService;
    private readonly IWorkItemRepository _workItemRepository;
    private readonly IWorkItemBusinessRepository _workItemBusinessRepository;
   
    private readonly IWorkItemFileAppService _workItemFileAppService;
    private readonly IWorkItemLabelAppService _workItemLabelAppService;
    private readonly IWorkItemParticipantAppService _workItemParticipantAppService;
   
    /// <summary>
    /// Resolves user ids to user data, so the grouped view can fill in owner names.
    /// </summary>
    private readonly IUserMapper _userMapper;

    public WorkItemAppService(
        IBusinessTypeEntityAppService businessTypeEntityAppService, 
        IWorkItemRepository workItemRepository,
        IWorkItemBusinessRepository workItemBusinessRepository,
        IWorkItemFileAppService workItemFileAppService,
        IWorkItemLabelAppService workItemLabelAppService,
        IWorkItemParticipantAppService workItemParticipantAppService, 
        IUserMapper userMapper
        )
    {
        _businessTypeEntityAppService = businessTypeEntityAppService;
        _workItemRepository = workItemRepository;
        _workItemBusinessRepository = workItemBusinessRepository;
       
        _workItemFileAppService = workItemFileAppService;
        _workItemLabelAppService = workItemLabelAppService;
        _workItemParticipantAppService = workItemParticipantAppService;
        
        _userMapper = userMapper;
    }

    public virtual async Task<PagedResultDto<WorkItemDto>> GetListAsync(GetWorkItemsInput input)
    {
       
        // Count and page share the same filters, so TotalCount covers every match and Items holds
        // only the requested slice.
        var totalCount = await _workItemRepository.GetCountAsync(input.FilterText, input.Name, input.Description, input.ScheduleId, input.IsCompleted, input.CompletedTimeMin, input.CompletedTimeMax, input.UserId, input.Imei, input.CreateTimeMin, input.CreateTimeMax);
        var items = await _workItemRepository.GetListAsync(input.FilterText, input.Name, input.Description, input.ScheduleId, input.IsCompleted, input.CompletedTimeMin, input.CompletedTimeMax, input.UserId, input.Imei, input.CreateTimeMin, input.CreateTimeMax, input.Sorting, input.MaxResultCount, input.SkipCount);

        return new PagedResultDto<WorkItemDto>
        {
            TotalCount = totalCount,
            Items = ObjectMapper.Map<List<WorkItem>, List<WorkItemDto>>(items)
        };
    }

    public virtual async Task<PagedResultDto<WorkItemOutputDto>> GetWorkItemsByScheduleIdAsync(GetWorkItemsByScheduleIdInput input)
    {
        //根据ScheduleId获取WorkItem集合
        var workItemWithNavigationProperties =  await _workItemRepository.GetListWithNavigationPropertiesByScheduleIdAsync(input.ScheduleId);
        // The first row's schedule supplies the owner and Imei used in the access check below.
        var scheduleEntities = workItemWithNavigationProperties.Select(x => x.ScheduleEntity).ToList();
        //创建返回结果集合
        var workItemOutputDtos = new List<WorkItemOutputDto>();
        // With no rows, an empty page is returned before any access check runs.
        if (scheduleEntities.Count == 0)
        {
            return new PagedResultDto<WorkItemOutputDto>
            {
                TotalCount = 0,
                Items = workItemOutputDtos
            };
        }
        //用户Id列表，用于过滤WorkItem数据
        var userIds = new List<Guid>();
        // The allowed ids are the schedule owner plus each distinct participant. When the schedule
        // has no owner, the list stays empty, so a logged-in caller is rejected and only an
        // anonymous caller with a matching Imei header passes.
        if (scheduleEntities[0].UserId != null)
        {
            userIds.Add(scheduleEntities[0].UserId!.Value);
            var participantUserIds = workItemWithNavigationProperties
                .Where(x=>x.WorkItemParticipant != null)
                .Select(x => x.WorkItemParticipant)
                .Select(x=>x.UserId).Distinct().ToList();
            userIds.AddRange(participantUserIds);
        }

        // A failed check returns null, not an empty page.
        if (!CheckUser(userIds, scheduleEntities[0].Imei))
        {
            return null;
        }

        // A work item can span several rows, one for each joined file, label or participant.
        // Taking distinct ids yields one output entry per item, and TotalCount counts items, not
        // rows.
        var workItemIds = workItemWithNavigationProperties.Select(x => x.WorkItem).Select(x => x.Id).Distinct().ToList();
        // Names are looked up once for all allowed ids. An item owner's name is found only when
        // that owner is among those ids.
        var users = await _userMapper.MapByIdsAsync(userIds.ToArray());
       
        foreach (var workItemId in workItemIds)
        {
            //根据workItemId获取WorkItem,Participant,File,Label
            var workItems = workItemWithNavigationProperties.Where(x => x.WorkItem.Id == workItemId).ToList();
            if (workItems.Count > 0)
            {
                var workItemOutputDto = GenerateWorkItemOutputDto(workItems, users);
                workItemOutputDtos.Add(workItemOutputDto);
            }
        }
        return new PagedResultDto<WorkItemOutputDto>
        {
            TotalCount = workItemIds.Count,
            Items = workItemOutputDtos
        };
    }

    /// <summary>
    /// Builds one DTO from all rows of a single work item. Scalar fields and the schedule id come
    /// from the first row. Files, labels and participants are gathered across every row, skipping
    /// rows where that part is null.
    /// </summary>
    private WorkItemOutputDto GenerateWorkItemOutputDto(List<WorkItemWithNavigationProperties> workItems,IList<UserDataDto> userDataDtos)
    {
        var workItemOutputDto = new WorkItemOutputDto();
        if (workItems.Count > 0)
        {
            workItemOutputDto.ScheduleId = workItems[0].ScheduleEntity.Id;
            workItemOutputDto.Id = workItems[0].WorkItem.Id;
            workItemOutputDto.Name = workItems[0].WorkItem.Name;
            workItemOutputDto.Description = workItems[0].WorkItem.Description;
            workItemOutputDto.UserId = workItems[0].WorkItem.UserId;
            // UserName stays unset when the item has no owner or the owner is missing from
            // userDataDtos.
            if (workItems[0].WorkItem.UserId != null)
            {
                var user = userDataDtos.FirstOrDefault(x=>x.Id == workItems[0].WorkItem.UserId!.Value);
                if (user != null)
                {
                    workItemOutputDto.UserName = user.Name;
                }
            }

            workItemOutputDto.CreateTime = workItems[0].WorkItem.CreateTime;
            workItemOutputDto.CompletedTime = workItems[0].WorkItem.CompletedTime;
            workItemOutputDto.IsCompleted = workItems[0].WorkItem.IsCompleted;
            //获取附件
            workItemOutputDto.FileToken = workItems.Where(x => x.WorkItemFile != null).Select(x => x.WorkItemFile).Select(x => x.FileToken.ToString()).ToList();
            //获取标签
            workItemOutputDto.Labels = workItems.Where(x => x.WorkItemLabel != null).Select(x => x.WorkItemLabel).Select(x => x.Label).ToList();
            //获取参与者
            workItemOutputDto.ScheduleParticipantIds = workItems.Where(x => x.WorkItemParticipant != null).Select(x => x.WorkItemParticipant).Select(x => x.UserId).ToList();
            //业务数据
            workItemOutputDto.BusinessType = workItems[0].WorkItemBusiness.BusinessType;
            // As with the business type, the business ids are taken from the first row only.
            workItemOutputDto.BusinessId = workItems[0].WorkItemBusiness.BusinessId;
            workItemOutputDto.BusinessExecId = workItems[0].WorkItemBusiness.BusinessExecId;
        }
        return workItemOutputDto;
    }

    public virtual async Task<WorkItemDto> GetAsync(Guid id)
    {
        return ObjectMapper.Map<WorkItem, WorkItemDto>(await _workItemRepository.GetAsync(id));
    }

    public virtual async Task DeleteAsync(Guid id)
    {
        // FindAsync yields null for an unknown id, so deleting a missing item, or one the caller
        // may not touch, returns without error and without deleting.
        var workItem = await _workItemRepository.FindAsync(id);
        // Only the item's owner may delete it. For an item without an owner, the list is empty, so
        // only an anonymous caller whose Imei header equals the stored Imei passes.
        if (workItem != null && CheckUser(workItem.UserId.HasValue ? new List<Guid> { workItem.UserId.Value } : new List<Guid>(), workItem.Imei))
        {
            await _workItemRepository.DeleteAsync(id);
        }
    }

    public virtual async Task<WorkItemDto> CreateAsync(WorkItemCreateDto input)
    {
        var userId = CurrentUser.Id;
        
        // A missing name defaults to the start of the description, at most 12 characters. A
        // 30-character description gives its first 12 characters; "Call Bob" gives all 8.
        if (input.Name.IsNullOrEmpty())
        {
            var length = 12;
            if (input.Description.Length < length)
            {
                length = input.Description.Length;
            }
            input.Name = input.Description.Substring(0, length);
        }
        var workItem = new WorkItem(GuidGenerator.Create(), input.Name, input.Description,
            input.ScheduleId
            ,input.IsCompleted, input.CompletedTime, userId,input.CreateTime);
        
        workItem.TenantId = CurrentTenant.Id;
        // Storing the request's Imei lets an anonymous creator pass CheckUser later in
        // DeleteAsync.
        workItem.Imei = GetImei();
        // The id is generated before insert, so the child records below can reference workItem.Id.
        workItem = await _workItemRepository.InsertAsync(workItem);

        if (input.FileToken!=null && input.FileToken.Count>0)
        {
            await _workItemFileAppService.AddWorkItemFileListAsync(workItem.Id, input.FileToken);
        }

        if (input.Labels!=null && input.Labels.Count>0)
        {
            await _workItemLabelAppService.AddWorkItemLabelListAsync(workItem.Id, input.Labels);
        }

        // Participants are added only when the creator is logged in; an anonymous caller's
        // participant list is ignored.
        if (userId!=null && input.ScheduleParticipantIds!=null && input.ScheduleParticipantIds.Count>0)
        {
            await _workItemParticipantAppService.AddWorkItemParticipantListAsync(workItem.Id,input.ScheduleParticipantIds);
        }

        WorkItemBusiness workItemBusiness;
        // Without a business type, the base type's Key becomes the business type and its Id
        // becomes the business id, with no exec id.
        if (input.BusinessType.IsNullOrEmpty())
        {
            var businessTypeDto=await _businessTypeEntityAppService.GetBaseBusinessType(BusinessTypeEntityConsts.GetBaseBusinessType());
            workItemBusiness =
                new WorkItemBusiness(GuidGenerator.Create(), workItem.Id, businessTypeDto.Key,
                    businessTypeDto.Id,null);
        }
        else
        {
            workItemBusiness =
                new WorkItemBusiness(GuidGenerator.Create(), workItem.Id, 
                    input.BusinessType,
                    input.BusinessId, input.BusinessExecId);
        }

        workItemBusiness.TenantId = CurrentTenant.Id;
        await _workItemBusinessRepository.InsertAsync(workItemBusiness);

       
        return ObjectMapper.Map<WorkItem, WorkItemDto>(workItem);
    }

    public virtual async Task<WorkItemDto> UpdateAsync(Guid id, WorkItemUpdateDto input)
    {
        
        // GetId requires a logged-in user; an anonymous call fails here, before the item is
        // loaded.
        var userId = CurrentUser.GetId();
        var workItem = await _workItemRepository.GetAsync(id);
        // Comparing the nullable owner id with the caller's id succeeds only when the owner is set
        // and equal. Items without an owner, or owned by someone else, fall through and return
        // null.
        if (workItem.UserId.Equals(userId))
        {
            ObjectMapper.Map(input, workItem);
            workItem = await _workItemRepository.UpdateAsync(workItem);

            // Files, labels and participants are only added, never removed. Participants already
            // linked are skipped by AddWorkItemParticipantListAsync.
            if (input.FileToken!=null && input.FileToken.Count>0)
            {
                await _workItemFileAppService.AddWorkItemFileListAsync(workItem.Id, input.FileToken);
            }

            if (input.Labels!=null && input.Labels.Count>0)
            {
                await _workItemLabelAppService.AddWorkItemLabelListAsync(workItem.Id, input.Labels);
            }

            if (input.ScheduleParticipantIds!=null && input.ScheduleParticipantIds.Count>0)
            {
                await _workItemParticipantAppService.AddWorkItemParticipantListAsync(workItem.Id,input.ScheduleParticipantIds);
            }

            return ObjectMapper.Map<WorkItem, WorkItemDto>(workItem);
        }

        return null;
    }
}
