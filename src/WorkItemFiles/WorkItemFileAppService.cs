/*
 * Manages WorkItemFile records, which attach a file token (a Guid) to a work item. It offers paged
 * listing, single fetch, create, update, delete and a bulk attach of several tokens to one work
 * item. The class is exposed remotely. Every call needs the Schedule.WorkItems policy, and writes
 * also need the matching create, edit or delete policy. Each operation goes through the injected
 * repository, and single-record results are converted to DTOs with ObjectMapper.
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
using Jalrinix.Schedule.WorkItemFiles;
namespace Jalrinix.Schedule.WorkItemFiles
{
    /// <summary>
    /// WorkItemFile应用服务接口实现
    /// </summary>
    [RemoteService(IsEnabled = true)]
    [Authorize("Schedule.WorkItems")]
    public class WorkItemFileAppService : ScheduleAppBaseService, IWorkItemFileAppService
    {
        /// <summary>
        /// The only state. It is shared by the CRUD methods and the bulk attach.
        /// </summary>
        private readonly IWorkItemFileRepository _workItemFileRepository;
        public WorkItemFileAppService(IWorkItemFileRepository workItemFileRepository)
        {
            _workItemFileRepository = workItemFileRepository;
        }
        #region CRUD
        public virtual async Task<PagedResultDto<WorkItemFileDto>> GetListAsync(GetWorkItemFilesInput input)
        {
            // FileToken and WorkItemId are passed to both the count and the page query, so
            // TotalCount always matches the filter behind the returned page.
            var totalCount = await _workItemFileRepository.GetCountAsync(input.FilterText, input.WorkItemId, input.FileToken);

            var items = await _workItemFileRepository.GetListAsync(
                input.FilterText,
                input.WorkItemId,
                input.FileToken,
                input.Sorting,
                input.MaxResultCount,
                input.SkipCount);
            return new PagedResultDto<WorkItemFileDto>
            {
                TotalCount = totalCount,
                Items = ObjectMapper.Map<List<WorkItemFile>, List<WorkItemFileDto>>(items)
            };
        }
        public virtual async Task<WorkItemFileDto> GetAsync(Guid id)
        {
            return ObjectMapper.Map<WorkItemFile, WorkItemFileDto>(await _workItemFileRepository.GetAsync(id));
        }
        [Authorize("Schedule.WorkItems.Delete")]
        public virtual async Task DeleteAsync(Guid id)
        {
            await _workItemFileRepository.DeleteAsync(id);
        }
        [Authorize("Schedule.WorkItems.Create")]
        public virtual async Task<WorkItemFileDto> CreateAsync(WorkItemFileCreateDto input)
        {
            var model = ObjectMapper.Map<WorkItemFileCreateDto, WorkItemFile>(input);
            // The tenant is set from the current context after mapping and overrides any value the
            // mapping produced.
            model.TenantId = CurrentTenant.Id;
            model = await _workItemFileRepository.InsertAsync(model, true);
            return ObjectMapper.Map<WorkItemFile, WorkItemFileDto>(model);
        }

        /// <summary>
        /// The bulk attach is gated by the create permission, the same as a single create.
        /// </summary>
        [Authorize("Schedule.WorkItems.Create")]
        public virtual async Task AddWorkItemFileListAsync(Guid workItemId, ICollection<string> fileIds)
        {
            // A null collection is treated as nothing to add, and the method simply returns. An
            // empty collection loops zero times.
            if (fileIds is not null)
            {
                // Each string must parse as a Guid. A malformed entry makes Guid.Parse throw, and
                // entries already inserted earlier in the loop remain saved. A token repeated in
                // the list is stored once, because its second occurrence finds the first one
                // already committed.
                foreach (string itemId in fileIds)
                {
                    // The duplicate check queries the store once per entry, so each insert is saved at once.
                    if(!(await _workItemFileRepository.GetQueryableAsync()).Any(x=>x.WorkItemId == workItemId && x.FileToken == Guid.Parse(itemId)))
                    {
                        // TenantId is taken from the current context, like the single create, and
                        // the parsed string becomes the FileToken.
                        var model = new WorkItemFile() { WorkItemId = workItemId, TenantId = CurrentTenant.Id, FileToken = Guid.Parse(itemId) };
                        await _workItemFileRepository.InsertAsync(model, true);
                    }
                }
            }
        }
        [Authorize("Schedule.WorkItems.Edit")]
        public virtual async Task<WorkItemFileDto> UpdateAsync(Guid id, WorkItemFileUpdateDto input)
        {
            // Mapping onto the loaded entity keeps any fields the update DTO does not carry.
            var model = await _workItemFileRepository.GetAsync(id);
            ObjectMapper.Map(input, model);
            model = await _workItemFileRepository.UpdateAsync(model);
            return ObjectMapper.Map<WorkItemFile, WorkItemFileDto>(model);
        }
        #endregion
    }
}
