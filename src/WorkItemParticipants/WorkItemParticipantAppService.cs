/*
 * Manages the links between a work item and a user. Reads require the "Schedule.WorkItems"
 * permission, and create, edit and delete each need their own narrower permission. Every call goes
 * through the participant repository, and ObjectMapper turns entities into DTOs. On insert, the
 * tenant comes from the current context and not from the input. The bulk add method is what the
 * work item service calls when it creates or updates items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.Schedule.WorkItemParticipants;

[RemoteService(IsEnabled = true)]
[Authorize("Schedule.WorkItems")]
public class WorkItemParticipantAppService : ScheduleAppBaseService, IWorkItemParticipantAppService
{
    private readonly IWorkItemParticipantRepository _workItemParticipantRepository;

    public WorkItemParticipantAppService(IWorkItemParticipantRepository workItemParticipantRepository)
    {
        _workItemParticipantRepository = workItemParticipantRepository;
    }

    public virtual async Task<PagedResultDto<WorkItemParticipantDto>> GetListAsync(GetWorkItemParticipantsInput input)
    {
        // The count and the page use the same filters, so TotalCount covers every match while
        // Items holds only the slice chosen by SkipCount and MaxResultCount.
        var totalCount = await _workItemParticipantRepository.GetCountAsync(input.FilterText, input.WorkItemId, input.UserId);
        var items = await _workItemParticipantRepository.GetListAsync(input.FilterText, input.WorkItemId, input.UserId, input.Sorting, input.MaxResultCount, input.SkipCount);

        return new PagedResultDto<WorkItemParticipantDto>
        {
            TotalCount = totalCount,
            Items = ObjectMapper.Map<List<WorkItemParticipant>, List<WorkItemParticipantDto>>(items)
        };
    }

    public virtual async Task<WorkItemParticipantDto> GetAsync(Guid id)
    {
        return ObjectMapper.Map<WorkItemParticipant, WorkItemParticipantDto>(await _workItemParticipantRepository.GetAsync(id));
    }

    [Authorize("Schedule.WorkItems.Delete")]
    public virtual async Task DeleteAsync(Guid id)
    {
        await _workItemParticipantRepository.DeleteAsync(id);
    }

    [Authorize("Schedule.WorkItems.Create")]
    public virtual async Task<WorkItemParticipantDto> CreateAsync(WorkItemParticipantCreateDto input)
    {
        var workItemParticipant = ObjectMapper.Map<WorkItemParticipantCreateDto, WorkItemParticipant>(input);
        
        // The tenant is taken from the caller's context, so input cannot place the participant in
        // another tenant.
        workItemParticipant.TenantId = CurrentTenant.Id;
        // autoSave writes the row at once, so the returned entity reflects the stored state.
        workItemParticipant = await _workItemParticipantRepository.InsertAsync(workItemParticipant, autoSave: true);

        return ObjectMapper.Map<WorkItemParticipant, WorkItemParticipantDto>(workItemParticipant);
    }

    [Authorize("Schedule.WorkItems.Create")]
    public virtual async Task AddWorkItemParticipantListAsync(Guid workItemId, ICollection<Guid> userIds)
    {
        // Users already linked to this work item are skipped. For example, with ids A and B where
        // A is already linked, only B is inserted.
        foreach (var item in userIds)
        {
            // This runs one existence query per user. Because each insert is saved immediately, a
            // repeated id in userIds finds the row inserted earlier in the same loop and is not
            // added twice.
            var workItemParticipantExists = (await _workItemParticipantRepository.GetQueryableAsync()).Any(x => x.WorkItemId == workItemId&&x.UserId==item);
            if (workItemParticipantExists==false)
            {
                var workItemParticipant = new WorkItemParticipant()
                {
                    WorkItemId = workItemId,
                    TenantId = CurrentTenant.Id,
                    UserId = item,
                };
                await _workItemParticipantRepository.InsertAsync(workItemParticipant, true);
            }
        }
    }

    [Authorize("Schedule.WorkItems.Edit")]
    public virtual async Task<WorkItemParticipantDto> UpdateAsync(Guid id, WorkItemParticipantUpdateDto input)
    {
        var workItemParticipant = await _workItemParticipantRepository.GetAsync(id);
        // Copies the mapped members of input onto the loaded entity, leaving unmapped members as
        // stored.
        ObjectMapper.Map(input, workItemParticipant);
        workItemParticipant = await _workItemParticipantRepository.UpdateAsync(workItemParticipant);

        return ObjectMapper.Map<WorkItemParticipant, WorkItemParticipantDto>(workItemParticipant);
    }
}
