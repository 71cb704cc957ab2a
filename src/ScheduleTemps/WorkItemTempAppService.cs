/*
 * Provides list, read, create, update and delete operations for work item templates. Each is a
 * thin pass-through from the application layer to the work item template repository, with DTO
 * mapping by the shared ObjectMapper. Lists are filtered by text, name, description, owning
 * schedule template, business type and business id, and are paged.
 */
using System;
using System.Collections.Generic;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using Jalrinix.Schedule.Shared;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.Schedule.ScheduleTemps
{
    /// <summary>
    /// Remote access is disabled, so ABP does not publish this service as a remote endpoint.
    /// </summary>
    [RemoteService(IsEnabled = false)]
    public class WorkItemTempAppService : ScheduleAppBaseService, IWorkItemTempAppService
    {
        private readonly IWorkItemTempRepository _workItemTempRepository;
     
        public WorkItemTempAppService(IWorkItemTempRepository workItemTempRepository)
        {
            _workItemTempRepository = workItemTempRepository;
        }


        /// <summary>
        /// TotalCount comes from a separate count with the same six filters and no paging, so it
        /// reports every match. Items holds at most MaxResultCount rows after skipping SkipCount.
        /// </summary>
        public virtual async Task<PagedResultDto<WorkItemTempDto>> GetListAsync(GetWorkItemTempsInput input)
        {       
            var totalCount = await _workItemTempRepository.GetCountAsync(input.FilterText, input.Name, input.Description, input.ScheduleTempId, input.BusinessType, input.BusinessId);           
            var items = await _workItemTempRepository.GetListAsync(input.FilterText, input.Name, input.Description, input.ScheduleTempId, input.BusinessType, input.BusinessId, input.Sorting, input.MaxResultCount, input.SkipCount);           
            return new PagedResultDto<WorkItemTempDto>
            {
                TotalCount = totalCount,
                Items = ObjectMapper.Map<List<WorkItemTemp>, List<WorkItemTempDto>>(items)
            };
        }

        
        public virtual async Task<WorkItemTempDto> GetAsync(Guid id)
        {
            return ObjectMapper.Map<WorkItemTemp, WorkItemTempDto>(await _workItemTempRepository.GetAsync(id));
        }

        
        public virtual async Task DeleteAsync(Guid id)
        {
            await _workItemTempRepository.DeleteAsync(id);
        }

        public virtual async Task<WorkItemTempDto> CreateAsync(WorkItemTempCreateDto input)
        {
            
            var workItemTemp = ObjectMapper.Map<WorkItemTempCreateDto, WorkItemTemp>(input);
            
            // autoSave: true saves the insert immediately, before the entity is mapped back to a
            // DTO.
            workItemTemp = await _workItemTempRepository.InsertAsync(workItemTemp, autoSave: true);
            return ObjectMapper.Map<WorkItemTemp, WorkItemTempDto>(workItemTemp);
        }

        public virtual async Task<WorkItemTempDto> UpdateAsync(Guid id, WorkItemTempUpdateDto input)
        {
            
            // Mapping onto the loaded entity changes it in place, so properties not covered by the
            // update DTO stay as stored.
            var workItemTemp = await _workItemTempRepository.GetAsync(id);
            ObjectMapper.Map(input, workItemTemp);
            workItemTemp = await _workItemTempRepository.UpdateAsync(workItemTemp);
            return ObjectMapper.Map<WorkItemTemp, WorkItemTempDto>(workItemTemp);
        }
    }
}
