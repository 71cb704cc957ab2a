/*
 * Serves paged listing, single fetch, create, update and delete for WorkItemBusiness records,
 * which tie a work item to a business type and id. Unlike the services above, this one is exposed
 * as a remote API and guarded by permissions. Every method needs the Schedule.WorkItems policy
 * from the class. Create, edit and delete each also need their own policy. Each method passes its
 * work to the injected repository and maps entities to DTOs and back with ObjectMapper.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Microsoft.Extensions.Logging;
using System.Linq.Dynamic.Core;
using Jalrinix.Schedule.Permissions;
using Jalrinix.Schedule.WorkItemBusinesses;
namespace Jalrinix.Schedule.WorkItemBusinesses
{
    /// <summary>
    /// WorkItemBusiness应用服务接口实现
    /// </summary>
    [RemoteService(IsEnabled = true)]
    [Authorize("Schedule.WorkItems")]
    public class WorkItemBusinessAppService : ScheduleAppBaseService, IWorkItemBusinessAppService
    {
        /// <summary>
        /// The only dependency, set once and used by every method.
        /// </summary>
        private readonly IWorkItemBusinessRepository _workItemBusinessRepository;
        public WorkItemBusinessAppService(IWorkItemBusinessRepository workItemBusinessRepository)
        {
            _workItemBusinessRepository = workItemBusinessRepository;
        }
        #region CRUD
        public virtual async Task<PagedResultDto<WorkItemBusinessDto>> GetListAsync(GetWorkItemBusinessesInput input)
        {
            // The same WorkItemId, BusinessType, BusinessId and free-text filters go to both
            // queries, so TotalCount is the size of the whole filtered set. For example, with 12
            // matches, MaxResultCount 10 and SkipCount 10, Items holds 2 and TotalCount is 12.
            var totalCount = await _workItemBusinessRepository.GetCountAsync(input.FilterText, input.WorkItemId, input.BusinessType, input.BusinessId);

            var items = await _workItemBusinessRepository.GetListAsync(
                input.FilterText,
                input.WorkItemId,
                input.BusinessType,
                input.BusinessId,
                input.Sorting,
                input.MaxResultCount,
                input.SkipCount);
            return new PagedResultDto<WorkItemBusinessDto>
            {
                TotalCount = totalCount,
                Items = ObjectMapper.Map<List<WorkItemBusiness>, List<WorkItemBusinessDto>>(items)
            };
        }
        public virtual async Task<WorkItemBusinessDto> GetAsync(Guid id)
        {
            return ObjectMapper.Map<WorkItemBusiness, WorkItemBusinessDto>(await _workItemBusinessRepository.GetAsync(id));
        }
        /// <summary>
        /// This method attribute adds to the class-level policy. A caller must satisfy both
        /// Schedule.WorkItems and Schedule.WorkItems.Delete.
        /// </summary>
        [Authorize("Schedule.WorkItems.Delete")]
        public virtual async Task DeleteAsync(Guid id)
        {
            await _workItemBusinessRepository.DeleteAsync(id);
        }
        [Authorize("Schedule.WorkItems.Create")]
        public virtual async Task<WorkItemBusinessDto> CreateAsync(WorkItemBusinessCreateDto input)
        {
            var model = ObjectMapper.Map<WorkItemBusinessCreateDto, WorkItemBusiness>(input);
            // The tenant comes from the current context after mapping, so the input DTO never
            // decides it.
            model.TenantId = CurrentTenant.Id;
            // Passing true saves at once, before the result is mapped back.
            model = await _workItemBusinessRepository.InsertAsync(model, true);
            return ObjectMapper.Map<WorkItemBusiness, WorkItemBusinessDto>(model);
        }
        [Authorize("Schedule.WorkItems.Edit")]
        public virtual async Task<WorkItemBusinessDto> UpdateAsync(Guid id, WorkItemBusinessUpdateDto input)
        {
            // The entity is loaded, overwritten in place by the mapping, then saved. Fields the
            // update DTO lacks keep their stored values.
            var model = await _workItemBusinessRepository.GetAsync(id);
            ObjectMapper.Map(input, model);
            model = await _workItemBusinessRepository.UpdateAsync(model);
            return ObjectMapper.Map<WorkItemBusiness, WorkItemBusinessDto>(model);
        }
        #endregion
    }
}
