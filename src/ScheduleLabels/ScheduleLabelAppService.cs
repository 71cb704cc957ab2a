/*
 * Application service for text labels attached to schedules. Besides a paged, filtered list and
 * single-row CRUD through the repository, it adds a batch of label strings to one schedule and
 * inserts only those not already present for that schedule. New rows carry the current tenant's
 * id, and ObjectMapper converts between entities and DTOs.
 */
using System;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Jalrinix.Schedule;
using System.Linq.Dynamic.Core;
using System.Collections.Generic;
using Microsoft.AspNetCore.Authorization;
using System.Linq;
using Volo.Abp;
using Volo.Abp.Authorization;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.ObjectMapping;

namespace Jalrinix.Schedule.ScheduleLabels
{
    [RemoteService(IsEnabled = true)]
    public class ScheduleLabelAppService : ScheduleAppBaseService, IScheduleLabelAppService
    {
        private readonly IScheduleLabelRepository _scheduleLabelRepository;

        public ScheduleLabelAppService(IScheduleLabelRepository scheduleLabelRepository)
        {
            _scheduleLabelRepository = scheduleLabelRepository;
        }

        public virtual async Task<PagedResultDto<ScheduleLabelDto>> GetListAsync(GetScheduleLabelsInput input)
        {


            // Count and page receive identical filters, so TotalCount covers every matching label
            // while Items covers only the requested page.
            var totalCount = await _scheduleLabelRepository.GetCountAsync(input.FilterText, input.ScheduleId, input.Label);
            var items = await _scheduleLabelRepository.GetListAsync(input.FilterText, input.ScheduleId, input.Label, input.Sorting, input.MaxResultCount, input.SkipCount);

            return new PagedResultDto<ScheduleLabelDto>
            {
                TotalCount = totalCount,
                Items = ObjectMapper.Map<List<ScheduleLabel>, List<ScheduleLabelDto>>(items)
            };
        }

        public virtual async Task<ScheduleLabelDto> GetAsync(Guid id)
        {
            // An unknown id makes the repository's GetAsync throw instead of returning null.
            return ObjectMapper.Map<ScheduleLabel, ScheduleLabelDto>(await _scheduleLabelRepository.GetAsync(id));
        }

        public virtual async Task DeleteAsync(Guid id)
        {
            await _scheduleLabelRepository.DeleteAsync(id);
        }

        public virtual async Task<ScheduleLabelDto> CreateAsync(ScheduleLabelCreateDto input)
        {
            var scheduleLabel = ObjectMapper.Map<ScheduleLabelCreateDto, ScheduleLabel>(input);

            // The tenant comes from the ambient context and is null when no tenant is active.
            scheduleLabel.TenantId = CurrentTenant.Id;

            scheduleLabel = await _scheduleLabelRepository.InsertAsync(scheduleLabel, autoSave: true);
            return ObjectMapper.Map<ScheduleLabel, ScheduleLabelDto>(scheduleLabel);
        }

        public virtual async Task AddScheduleLabelListAsync(Guid scheduleId, ICollection<string> labels)
        {
            // A null collection is a no-op, and an empty one inserts nothing.
            if (labels != null)
            {
                foreach (var item in labels)
                {
                    // Each label gets its own query against the store, matched on schedule id and
                    // exact label value. For example, with labels ["a", "b", "a"] and "a" already
                    // stored for this schedule, only "b" is inserted.
                    bool exists=(await _scheduleLabelRepository.GetQueryableAsync()).Any(x => x.ScheduleId == scheduleId && x.Label==item);
                    if (!exists)
                    {
                        var scheduleLabel = new ScheduleLabel()
                        {
                            ScheduleId = scheduleId,
                            TenantId = CurrentTenant.Id,
                            Label = item
                        };

                        // The immediate save means a repeated label later in the same call finds
                        // this row and is skipped.
                        await _scheduleLabelRepository.InsertAsync(scheduleLabel, true);
                    }
                }
            }
        }


        public virtual async Task<ScheduleLabelDto> UpdateAsync(Guid id, ScheduleLabelUpdateDto input)
        {
            var scheduleLabel = await _scheduleLabelRepository.GetAsync(id);
            // The update DTO is mapped onto the loaded entity in place, so an update never creates
            // a label. A missing id has already thrown in GetAsync.
            ObjectMapper.Map(input, scheduleLabel);
            scheduleLabel=await _scheduleLabelRepository.UpdateAsync(scheduleLabel);
            return ObjectMapper.Map<ScheduleLabel, ScheduleLabelDto>(scheduleLabel);
        }
    }
}
