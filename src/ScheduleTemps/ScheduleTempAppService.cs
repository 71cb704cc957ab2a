/*
 * Serves schedule templates through the application layer: filtered and paged lists, single reads
 * with or without navigation data, create, update and delete, plus two paged lookups over business
 * templates and work item templates. Each method reads or writes through one of three injected
 * repositories and converts the results to DTOs with the shared ObjectMapper. Schedule template
 * queries use the dedicated repository's filter methods, while the lookups build their own LINQ
 * queries on generic repositories.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using Jalrinix.Schedule.Shared;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Domain.Repositories;

namespace Jalrinix.Schedule.ScheduleTemps
{
    
    /// <summary>
    /// Remote access is enabled for this service, so ABP may publish its public methods as a remote
    /// endpoint.
    /// </summary>
    [RemoteService(IsEnabled = true)]
    public class ScheduleTempAppService : ScheduleAppBaseService, IScheduleTempAppService
    {
        /// <summary>
        /// Handles filtering, counting and navigation-property loading for schedule templates; the
        /// other two repositories are used only by the lookups.
        /// </summary>
        private readonly IScheduleTempRepository _scheduleTempRepository;
        private readonly IRepository<ScheduleBusinessTemp, Guid> _scheduleBusinessTempRepository;
        private readonly IRepository<WorkItemTemp, Guid> _workItemTempRepository;
     
        public ScheduleTempAppService(IScheduleTempRepository scheduleTempRepository, IRepository<ScheduleBusinessTemp, Guid> scheduleBusinessTempRepository, IRepository<WorkItemTemp, Guid> workItemTempRepository)
        {
            _scheduleTempRepository = scheduleTempRepository;
            _scheduleBusinessTempRepository = scheduleBusinessTempRepository;
            _workItemTempRepository = workItemTempRepository;
        }


        /// <summary>
        /// The count and the page come from two separate calls with the same filters, and the count
        /// ignores Sorting, MaxResultCount and SkipCount. For example, 57 matches with
        /// MaxResultCount 10 and SkipCount 20 give TotalCount 57 and up to 10 items.
        /// </summary>
        public virtual async Task<PagedResultDto<ScheduleTempWithNavigationPropertiesDto>> GetListAsync(GetScheduleTempsInput input)
        {       
            var totalCount = await _scheduleTempRepository.GetCountAsync(input.FilterText, input.Name, input.Description, input.UserId, input.CreateTimeMin, input.CreateTimeMax);           
            var items = await _scheduleTempRepository.GetListWithNavigationPropertiesAsync(input.FilterText, input.Name, input.Description, input.UserId, input.CreateTimeMin, input.CreateTimeMax, input.Sorting, input.MaxResultCount, input.SkipCount);           
            return new PagedResultDto<ScheduleTempWithNavigationPropertiesDto>
            {
                TotalCount = totalCount,
                Items = ObjectMapper.Map<List<ScheduleTempWithNavigationProperties>, List<ScheduleTempWithNavigationPropertiesDto>>(items)
            };
        }

        public virtual async Task<ScheduleTempWithNavigationPropertiesDto> GetWithNavigationPropertiesAsync(Guid id)
        {
            return ObjectMapper.Map<ScheduleTempWithNavigationProperties, ScheduleTempWithNavigationPropertiesDto>(await _scheduleTempRepository.GetWithNavigationPropertiesAsync(id));
        }

        
        public virtual async Task<ScheduleTempDto> GetAsync(Guid id)
        {
            return ObjectMapper.Map<ScheduleTemp, ScheduleTempDto>(await _scheduleTempRepository.GetAsync(id));
        }

        /// <summary>
        /// Returns business templates whose BusinessType contains the filter text. A null, empty or
        /// whitespace filter adds no condition, so every row is returned page by page. Rows with a
        /// null BusinessType are excluded only when a filter is given.
        /// </summary>
        public virtual async Task<PagedResultDto<LookupDto<Guid?>>> GetScheduleBusinessTempLookupAsync(LookupRequestDto input)
        {
            var query = (await _scheduleBusinessTempRepository.GetQueryableAsync()).WhereIf(!string.IsNullOrWhiteSpace(input.Filter),
                x => x.BusinessType != null && x.BusinessType.Contains(input.Filter));

            // The page is read first, and then Count runs on the same filtered but unpaged query,
            // so TotalCount covers all matches rather than only the rows on this page.
            var lookupData = await query.PageBy(input.SkipCount, input.MaxResultCount).ToDynamicListAsync<ScheduleBusinessTemp>();
            var totalCount = query.Count();
            return new PagedResultDto<LookupDto<Guid?>>
            {
                TotalCount = totalCount,
                Items = ObjectMapper.Map<List<ScheduleBusinessTemp>, List<LookupDto<Guid?>>>(lookupData)
            };
        }

        /// <summary>
        /// Follows the same pattern as the business lookup, but matches on Name instead of
        /// BusinessType.
        /// </summary>
        public virtual async Task<PagedResultDto<LookupDto<Guid?>>> GetWorkItemTempLookupAsync(LookupRequestDto input)
        {
            var query = (await _workItemTempRepository.GetQueryableAsync()).WhereIf(!string.IsNullOrWhiteSpace(input.Filter),
                x => x.Name != null && x.Name.Contains(input.Filter));

            var lookupData = await query.PageBy(input.SkipCount, input.MaxResultCount).ToDynamicListAsync<WorkItemTemp>();
            var totalCount = query.Count();
            return new PagedResultDto<LookupDto<Guid?>>
            {
                TotalCount = totalCount,
                Items = ObjectMapper.Map<List<WorkItemTemp>, List<LookupDto<Guid?>>>(lookupData)
            };
        }

        public virtual async Task DeleteAsync(Guid id)
        {
            await _scheduleTempRepository.DeleteAsync(id);
        }

        public virtual async Task<ScheduleTempDto> CreateAsync(ScheduleTempCreateDto input)
        {
            
            var scheduleTemp = ObjectMapper.Map<ScheduleTempCreateDto, ScheduleTemp>(input);
            // The tenant is taken from the current request after mapping, so any tenant value
            // produced by the mapping is replaced. On the host side CurrentTenant.Id is null.
            scheduleTemp.TenantId = CurrentTenant.Id;
            
            // autoSave: true asks the repository to save at once rather than at the end of the
            // unit of work, before the entity is mapped back to a DTO.
            scheduleTemp = await _scheduleTempRepository.InsertAsync(scheduleTemp, autoSave: true);
            return ObjectMapper.Map<ScheduleTemp, ScheduleTempDto>(scheduleTemp);
        }

        public virtual async Task<ScheduleTempDto> UpdateAsync(Guid id, ScheduleTempUpdateDto input)
        {
            
            // Loads the stored entity and maps the input onto it, so properties that the update
            // DTO does not map keep their stored values.
            var scheduleTemp = await _scheduleTempRepository.GetAsync(id);
            ObjectMapper.Map(input, scheduleTemp);
            scheduleTemp = await _scheduleTempRepository.UpdateAsync(scheduleTemp);
            return ObjectMapper.Map<ScheduleTemp, ScheduleTempDto>(scheduleTemp);
        }
    }
}
