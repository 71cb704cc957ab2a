/*
 * Application service for links between a schedule and stored files, each link holding the file's
 * token as a Guid. Alongside paged listing and single-row CRUD through the repository, it can
 * attach a list of file ids given as strings. It parses each one to a Guid and skips any already
 * linked to that schedule. New rows get the current tenant's id, and ObjectMapper converts between
 * entities and DTOs in both directions.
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

namespace Jalrinix.Schedule.ScheduleFiles
{
    [RemoteService(IsEnabled = true)]
    public class ScheduleFileAppService : ScheduleAppBaseService, IScheduleFileAppService
    {
        private readonly IScheduleFileRepository _scheduleFileRepository;

        public ScheduleFileAppService(IScheduleFileRepository scheduleFileRepository)
        {
            _scheduleFileRepository = scheduleFileRepository;
        }

        public virtual async Task<PagedResultDto<ScheduleFileDto>> GetListAsync(GetScheduleFilesInput input)
        {
            // The same filters go to the count and to the page query, so TotalCount reflects all
            // matches while Items is limited by SkipCount and MaxResultCount.
            var totalCount = await _scheduleFileRepository.GetCountAsync(input.FilterText, input.ScheduleId, input.FileToken);
            var items = await _scheduleFileRepository.GetListAsync(input.FilterText, input.ScheduleId, input.FileToken, input.Sorting, input.MaxResultCount, input.SkipCount);

            return new PagedResultDto<ScheduleFileDto>
            {
                TotalCount = totalCount,
                Items = ObjectMapper.Map<List<ScheduleFile>, List<ScheduleFileDto>>(items)
            };
        }

        public virtual async Task<ScheduleFileDto> GetAsync(Guid id)
        {
            return ObjectMapper.Map<ScheduleFile, ScheduleFileDto>(await _scheduleFileRepository.GetAsync(id));
        }

        public virtual async Task DeleteAsync(Guid id)
        {
            await _scheduleFileRepository.DeleteAsync(id);
        }

        public virtual async Task<ScheduleFileDto> CreateAsync(ScheduleFileCreateDto input)
        {
            var scheduleFile = ObjectMapper.Map<ScheduleFileCreateDto, ScheduleFile>(input);

            // The tenant id comes from the ambient context and is null when no tenant is active.
            scheduleFile.TenantId = CurrentTenant.Id;

            scheduleFile = await _scheduleFileRepository.InsertAsync(scheduleFile, autoSave: true);
            return ObjectMapper.Map<ScheduleFile, ScheduleFileDto>(scheduleFile);
        }

        public virtual async Task AddScheduleFileListAsync(Guid scheduleId, ICollection<string> fileIds)
        {
            // A null list is ignored, and an empty list inserts nothing.
            if (fileIds != null)
            {
                foreach (var item in fileIds)
                {
                    // Every id string goes through Guid.Parse. A value that isn't a GUID throws a
                    // FormatException and ends the loop partway, after earlier items have already
                    // been handed to InsertAsync.
                    bool exists=(await _scheduleFileRepository.GetQueryableAsync()).Any(x => x.ScheduleId == scheduleId && x.FileToken==Guid.Parse(item));
                    if (!exists)
                    {
                        var scheduleFile = new ScheduleFile()
                        {
                            ScheduleId = scheduleId,
                            TenantId = CurrentTenant.Id,
                            FileToken = Guid.Parse(item)
                        };

                        // Saving at once lets the existence check for a repeated id later in the
                        // same list see this row. Duplicates in the input therefore yield a single
                        // link.
                        await _scheduleFileRepository.InsertAsync(scheduleFile, true);
                    }
                }
            }
        }


        public virtual async Task<ScheduleFileDto> UpdateAsync(Guid id, ScheduleFileUpdateDto input)
        {
            var scheduleFile = await _scheduleFileRepository.GetAsync(id);
            // Overwrites the loaded entity's mapped fields from the DTO. The GetAsync above throws
            // if the id does not exist.
            ObjectMapper.Map(input, scheduleFile);
            scheduleFile=await _scheduleFileRepository.UpdateAsync(scheduleFile);
            return ObjectMapper.Map<ScheduleFile, ScheduleFileDto>(scheduleFile);
        }
    }
}
