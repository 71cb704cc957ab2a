/*
 * Application service for the users taking part in a schedule, with one row per schedule and user
 * id pair. It provides paged listing filtered by text, user and schedule, plus single-row get,
 * create, update and delete. A batch method adds several users to one schedule while skipping
 * those already linked. All persistence goes through the repository, ObjectMapper handles entity
 * and DTO conversion, and new rows get the current tenant's id.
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

namespace Jalrinix.Schedule.ScheduleParticipants
{
    [RemoteService(IsEnabled = true)]
    public class ScheduleParticipantAppService : ScheduleAppBaseService, IScheduleParticipantAppService
    {
        private readonly IScheduleParticipantRepository _scheduleParticipantRepository;

        public ScheduleParticipantAppService(IScheduleParticipantRepository scheduleParticipantRepository)
        {
            _scheduleParticipantRepository = scheduleParticipantRepository;
        }

        public virtual async Task<PagedResultDto<ScheduleParticipantDto>> GetListAsync(GetScheduleParticipantsInput input)
        {
            // The same filters feed both calls, so TotalCount is the full number of matches while
            // Items is just the page selected by Sorting, SkipCount and MaxResultCount.
            var totalCount = await _scheduleParticipantRepository.GetCountAsync(input.FilterText, input.UserId, input.ScheduleId);
            var items = await _scheduleParticipantRepository.GetListAsync(input.FilterText, input.UserId, input.ScheduleId, input.Sorting, input.MaxResultCount, input.SkipCount);

            return new PagedResultDto<ScheduleParticipantDto>
            {
                TotalCount = totalCount,
                Items = ObjectMapper.Map<List<ScheduleParticipant>, List<ScheduleParticipantDto>>(items)
            };
        }

        public virtual async Task<ScheduleParticipantDto> GetAsync(Guid id)
        {
            // The repository throws an entity-not-found exception when no row has this id.
            return ObjectMapper.Map<ScheduleParticipant, ScheduleParticipantDto>(await _scheduleParticipantRepository.GetAsync(id));
        }

        public virtual async Task DeleteAsync(Guid id)
        {
            await _scheduleParticipantRepository.DeleteAsync(id);
        }

        public virtual async Task<ScheduleParticipantDto> CreateAsync(ScheduleParticipantCreateDto input)
        {
            var scheduleParticipant = ObjectMapper.Map<ScheduleParticipantCreateDto, ScheduleParticipant>(input);

            // The tenant is taken from the ambient context, not the DTO, and is null when no
            // tenant is active.
            scheduleParticipant.TenantId = CurrentTenant.Id;

            scheduleParticipant = await _scheduleParticipantRepository.InsertAsync(scheduleParticipant, autoSave: true);
            return ObjectMapper.Map<ScheduleParticipant, ScheduleParticipantDto>(scheduleParticipant);
        }

        public virtual async Task AddScheduleParticipantListAsync(Guid scheduleId, ICollection<Guid> userIds)
        {
            // A null collection does nothing, and an empty one inserts nothing.
            if (userIds != null)
            {
                foreach (var item in userIds)
                {
                    // Each user id triggers a fresh existence query for this schedule. For
                    // example, userIds [A, B, A] with A already linked inserts only B, and the
                    // second A is skipped as well.
                    bool exists=(await _scheduleParticipantRepository.GetQueryableAsync()).Any(x => x.ScheduleId == scheduleId && x.UserId==item);
                    if (!exists)
                    {
                        var scheduleParticipant = new ScheduleParticipant()
                        {
                            ScheduleId = scheduleId,
                            TenantId = CurrentTenant.Id,
                            UserId = item
                        };

                        // Saving immediately makes the new row visible to the existence query for
                        // any later repeat of this user in the same collection.
                        await _scheduleParticipantRepository.InsertAsync(scheduleParticipant, true);
                    }
                }
            }
        }


        public virtual async Task<ScheduleParticipantDto> UpdateAsync(Guid id, ScheduleParticipantUpdateDto input)
        {
            var scheduleParticipant = await _scheduleParticipantRepository.GetAsync(id);
            // Maps the DTO onto the loaded entity in place. Fields the update DTO doesn't carry
            // keep their stored values, and an unknown id has already thrown.
            ObjectMapper.Map(input, scheduleParticipant);
            scheduleParticipant=await _scheduleParticipantRepository.UpdateAsync(scheduleParticipant);
            return ObjectMapper.Map<ScheduleParticipant, ScheduleParticipantDto>(scheduleParticipant);
        }
    }
}
