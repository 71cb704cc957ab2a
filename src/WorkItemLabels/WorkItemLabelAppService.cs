/*
 * Manages WorkItemLabel records, which attach a text label to a work item. It offers paged
 * listing, single fetch, create, update, delete and a bulk add of several labels to one work item.
 * The class is exposed as a remote API. All calls require the Schedule.WorkItems policy, and each
 * write also requires its own create, edit or delete policy. Every operation is delegated to the
 * injected repository, and ObjectMapper turns entities into DTOs and update input into entity
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Microsoft.Extensions.Logging;
using System.Linq.Dynamic.Core;
using Jalrinix.Schedule.Permissions;
using Jalrinix.Schedule.WorkItemLabels;
namespace Jalrinix.Schedule.WorkItemLabels
{
    /// <summary>
    /// WorkItemLabel应用服务接口实现
    /// </summary>
    [RemoteService(IsEnabled = true)]
    [Authorize("Schedule.WorkItems")]
    public class WorkItemLabelAppService : ScheduleAppBaseService, IWorkItemLabelAppService
    {
        /// <summary>
        /// The only dependency, shared by the CRUD methods and the bulk add.
        /// </summary>
        private readonly IWorkItemLabelRepository _workItemLabelRepository;
        public WorkItemLabelAppService(IWorkItemLabelRepository workItemLabelRepository)
        {
            _workItemLabelRepository = workItemLabelRepository;
        }
        #region CRUD
        public virtual async Task<PagedResultDto<WorkItemLabelDto>> GetListAsync(GetWorkItemLabelsInput input)
        {
            // Label and WorkItemId go unchanged to both queries, so TotalCount counts every label
            // matching the filter, not only the requested page. For example, with 7 matches,
            // MaxResultCount 5 and SkipCount 5, Items holds 2 and TotalCount is 7.
            var totalCount = await _workItemLabelRepository.GetCountAsync(input.FilterText, input.WorkItemId, input.Label);

            var items = await _workItemLabelRepository.GetListAsync(
                input.FilterText,
                input.WorkItemId,
                input.Label,
                input.Sorting,
                input.MaxResultCount,
                input.SkipCount);
            return new PagedResultDto<WorkItemLabelDto>
            {
                TotalCount = totalCount,
                Items = ObjectMapper.Map<List<WorkItemLabel>, List<WorkItemLabelDto>>(items)
            };
        }
        public virtual async Task<WorkItemLabelDto> GetAsync(Guid id)
        {
            return ObjectMapper.Map<WorkItemLabel, WorkItemLabelDto>(await _workItemLabelRepository.GetAsync(id));
        }
        /// <summary>
        /// Both this method's Delete policy and the class-level Schedule.WorkItems policy must
        /// pass.
        /// </summary>
        [Authorize("Schedule.WorkItems.Delete")]
        public virtual async Task DeleteAsync(Guid id)
        {
            await _workItemLabelRepository.DeleteAsync(id);
        }
        [Authorize("Schedule.WorkItems.Create")]
        public virtual async Task<WorkItemLabelDto> CreateAsync(WorkItemLabelCreateDto input)
        {
            var model = ObjectMapper.Map<WorkItemLabelCreateDto, WorkItemLabel>(input);
            // The tenant comes from the current context after mapping, so the caller cannot choose
            // it through the DTO.
            model.TenantId = CurrentTenant.Id;
            // Passing true commits the row immediately, before mapping back.
            model = await _workItemLabelRepository.InsertAsync(model, true);
            return ObjectMapper.Map<WorkItemLabel, WorkItemLabelDto>(model);
        }

        /// <summary>
        /// A null list adds nothing. A label already on the work item is skipped; the check runs per
        /// item against the store, so each insert is saved at once.
        /// </summary>
        [Authorize("Schedule.WorkItems.Create")]
        public virtual async Task AddWorkItemLabelListAsync(Guid workItemId, ICollection<string> labels)
        {
            if (labels is not null)
            {
                foreach (string item in labels)
                {
                    // The label is compared with plain equality. No trimming or case folding is
                    // done in this code, so labels that differ only in spacing are treated as
                    // different. A label repeated in the list is stored once, because its first
                    // copy is already saved when the second is checked.
                    if (!(await _workItemLabelRepository.GetQueryableAsync()).Any(x => x.WorkItemId == workItemId && x.Label == item))
                    {
                        // The new row gets the current tenant, the same as the single create.
                        var model = new WorkItemLabel() { WorkItemId = workItemId, TenantId = CurrentTenant.Id, Label = item };
                        await _workItemLabelRepository.InsertAsync(model, true);
                    }
                }
            }
        }

        [Authorize("Schedule.WorkItems.Edit")]
        public virtual async Task<WorkItemLabelDto> UpdateAsync(Guid id, WorkItemLabelUpdateDto input)
        {
            // Loading first and mapping the input onto that instance leaves fields the update DTO
            // lacks unchanged before the save.
            var model = await _workItemLabelRepository.GetAsync(id);
            ObjectMapper.Map(input, model);
            model = await _workItemLabelRepository.UpdateAsync(model);
            return ObjectMapper.Map<WorkItemLabel, WorkItemLabelDto>(model);
        }
        #endregion
    }
}
