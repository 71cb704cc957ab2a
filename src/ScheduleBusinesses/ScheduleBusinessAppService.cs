/*
 * Application service for the rows that tie a schedule to a business record, keyed by schedule id,
 * business type and business id. Each method works through the injected repository and uses the
 * base class's ObjectMapper to turn entities into DTOs and DTOs into new or existing entities.
 * Creation stamps the current tenant onto the row. Besides single-row CRUD and a paged, filtered
 * list, it can attach a batch of business links to one schedule and skips triples that are already
 * stored. Remote access is switched off, so ABP does not expose it as a remote API.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Jalrinix.Schedule;
using System.Linq.Dynamic.Core;
using System.Collections.Generic;
using Microsoft.AspNetCore.Authorization;
using Volo.Abp;
using Volo.Abp.Authorization;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.ObjectMapping;

namespace Jalrinix.Schedule.ScheduleBusinesses
{
    [RemoteService(IsEnabled = false)]
    public class ScheduleBusinessAppService : ScheduleAppBaseService, IScheduleBusinessAppService
    {
        private readonly IScheduleBusinessRepository _scheduleBusinessRepository;

        public ScheduleBusinessAppService(IScheduleBusinessRepository scheduleBusinessRepository)
        {
            _scheduleBusinessRepository = scheduleBusinessRepository;
        }

        public virtual async Task<PagedResultDto<ScheduleBusinessDto>> GetListAsync(GetScheduleBusinessesInput input)
        {
            // Both calls get the same filters. TotalCount therefore counts every match, while
            // Items holds only the page chosen by Sorting, SkipCount and MaxResultCount.
            var totalCount = await _scheduleBusinessRepository.GetCountAsync(input.FilterText, input.ScheduleId, input.BusinessType);
            var items = await _scheduleBusinessRepository.GetListAsync(input.FilterText, input.ScheduleId, input.BusinessType, input.Sorting, input.MaxResultCount, input.SkipCount);

            return new PagedResultDto<ScheduleBusinessDto>
            {
                TotalCount = totalCount,
                Items = ObjectMapper.Map<List<ScheduleBusiness>, List<ScheduleBusinessDto>>(items)
            };
        }

        public virtual async Task<ScheduleBusinessDto> GetAsync(Guid id)
        {
            // The repository's GetAsync throws an entity-not-found exception for an unknown id
            // rather than returning null.
            return ObjectMapper.Map<ScheduleBusiness, ScheduleBusinessDto>(await _scheduleBusinessRepository.GetAsync(id));
        }

        public virtual async Task DeleteAsync(Guid id)
        {
            await _scheduleBusinessRepository.DeleteAsync(id);
        }

        public virtual async Task<ScheduleBusinessDto> CreateAsync(ScheduleBusinessCreateDto input)
        {
            var scheduleBusiness = ObjectMapper.Map<ScheduleBusinessCreateDto, ScheduleBusiness>(input);

            // The tenant comes from the ambient context, not from the caller. It is null when no
            // tenant is active, which leaves the row host-owned.
            scheduleBusiness.TenantId = CurrentTenant.Id;

            // autoSave writes the row at once instead of waiting for the surrounding unit of work
            // to complete.
            scheduleBusiness = await _scheduleBusinessRepository.InsertAsync(scheduleBusiness, autoSave: true);
            return ObjectMapper.Map<ScheduleBusiness, ScheduleBusinessDto>(scheduleBusiness);
        }

        public virtual async Task AddScheduleBusinessListAsync(Guid scheduleId, ICollection<BusinessCreateDto> businessTypes)
        {
            // A null collection returns without doing anything, and an empty one inserts nothing.
            if (businessTypes != null)
            {
                foreach (var item in businessTypes)
                {
                    // Each item runs its own existence query against the store. Because every
                    // insert below is saved immediately, a repeated item later in the same
                    // collection finds the row just added and is skipped. For example, two
                    // identical items insert one row.
                    bool exists=(await _scheduleBusinessRepository.GetQueryableAsync()).Any(x => x.ScheduleId == scheduleId && x.BusinessType==item.BusinessType && x.BusinessId==item.BusinessId);
                    if (!exists)
                    {
                        var scheduleBusiness = new ScheduleBusiness()
                        {
                            ScheduleId = scheduleId,
                            TenantId = CurrentTenant.Id,
                            BusinessType = item.BusinessType,
                            BusinessId = item.BusinessId
                        };

                        await _scheduleBusinessRepository.InsertAsync(scheduleBusiness, true);
                    }
                }
            }
        }


        public virtual async Task<ScheduleBusinessDto> UpdateAsync(Guid id, ScheduleBusinessUpdateDto input)
        {
            var scheduleBusiness = await _scheduleBusinessRepository.GetAsync(id);
            // Maps the update DTO onto the loaded entity in place. GetAsync above throws for an
            // unknown id, so an update never creates a row.
            ObjectMapper.Map(input, scheduleBusiness);
            scheduleBusiness=await _scheduleBusinessRepository.UpdateAsync(scheduleBusiness);
            return ObjectMapper.Map<ScheduleBusiness, ScheduleBusinessDto>(scheduleBusiness);
        }
    }
}
