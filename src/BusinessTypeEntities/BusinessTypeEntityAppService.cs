/*
 * Provides create, read, update, delete and key lookup operations for business type records
 * through a repository, converting entities to DTOs with ObjectMapper. Listing runs a count query
 * and a paged query with the same filters. Create stamps the current tenant before inserting, and
 * update loads the existing entity, maps onto it and saves it. The name lookup reuses the key
 * lookup and returns an empty string when no record matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using Jalrinix.Schedule.Permissions;
using Jalrinix.Schedule.ScheduleReminds;
using Jalrinix.Utility;
using Microsoft.AspNetCore.Authorization;
using Newtonsoft.Json;
using Volo.Abp;
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.BusinessTypeEntities
{
    /// <summary>
    /// Disabled as a remote service, so ABP does not generate API endpoints for these methods.
    /// </summary>
    [RemoteService(IsEnabled = false)]
    public class BusinessTypeEntityAppService : ScheduleAppBaseService,IBusinessTypeEntityAppService
    {
        private readonly IBusinessTypeEntityRepository _businessTypeEntityRepository;

        public BusinessTypeEntityAppService(IBusinessTypeEntityRepository businessTypeEntityRepository)
        {
            _businessTypeEntityRepository = businessTypeEntityRepository;
        }

        /// <summary>
        /// 分页列表
        /// </summary>
        public virtual async Task<PagedResultDto<BusinessTypeEntityDto>> GetListAsync(GetBusinessTypeEntitiesInput input)
        {
            // The count takes the same filters but no paging, so TotalCount is the full number of
            // matches: for example, 23 matches with MaxResultCount 10 gives TotalCount 23 with 10
            // items.
            var totalCount = await _businessTypeEntityRepository.GetCountAsync(input.FilterText, input.Name,input.Key,input.Description);
            var data = await _businessTypeEntityRepository.GetListAsync(
                input.FilterText,
                input.Name,
                input.Key,
                input.Description,
                input.Sorting,
                input.MaxResultCount,
                input.SkipCount
            );
            return new PagedResultDto<BusinessTypeEntityDto>
            {
                TotalCount = totalCount,
                Items = ObjectMapper.Map<List<BusinessTypeEntity>, List<BusinessTypeEntityDto>>(data)
            };
        }

        /// <summary>
        /// 根据ID查询单个
        /// </summary>
        public virtual async Task<BusinessTypeEntityDto> GetAsync(Guid id)
        {
            var entity = await _businessTypeEntityRepository.GetAsync(id);
            return ObjectMapper.Map<BusinessTypeEntity, BusinessTypeEntityDto>(entity);
        }

        /// <summary>
        /// 根据Id删除单个
        /// </summary>
        public virtual async Task DeleteAsync(Guid id)
        {
            await _businessTypeEntityRepository.DeleteAsync(id);
        }

        /// <summary>
        /// 创建
        /// </summary>
        public virtual async Task<BusinessTypeEntityDto> CreateAsync(BusinessTypeEntityCreateDto input)
        {
            var map = ObjectMapper.Map<BusinessTypeEntityCreateDto, BusinessTypeEntity>(input);
            // The tenant is set after mapping, so the value comes from the current context, not
            // the input; on the host side it is null.
            map.TenantId = CurrentTenant.Id;
            // Passing true saves immediately, so the returned entity holds the stored values.
            var entity = await _businessTypeEntityRepository.InsertAsync(map, true);
            return ObjectMapper.Map<BusinessTypeEntity, BusinessTypeEntityDto>(entity);
        }

        /// <summary>
        /// 根据Id修改
        /// </summary>
        public virtual async Task<BusinessTypeEntityDto> UpdateAsync(Guid id, BusinessTypeEntityUpdateDto input)
        {
            var entity = await _businessTypeEntityRepository.GetAsync(id);
            // Maps onto the loaded instance, so fields not carried by the update DTO keep their
            // stored values.
            ObjectMapper.Map(input, entity);
            entity = await _businessTypeEntityRepository.UpdateAsync(entity);
            return ObjectMapper.Map<BusinessTypeEntity, BusinessTypeEntityDto>(entity);
        }

        /// <summary>
        /// 根据key获取业务类型
        /// </summary>
        public virtual async Task<BusinessTypeEntityDto> GetBaseBusinessType(string key)
        {
            // Only the first 5000 records in the repository's default order are searched. The key
            // match is an exact, case-sensitive comparison. When nothing matches, a null entity
            // goes to the mapper.
            var entity = (await _businessTypeEntityRepository.GetListAsync(null, null, null, null, null, 5000, 0)).FirstOrDefault(x => x.Key == key);
            return ObjectMapper.Map<BusinessTypeEntity, BusinessTypeEntityDto>(entity);
        }

        /// <summary>
        /// 根据key获取name
        /// </summary>
        public virtual async Task<string> GetBusinessTypeNameByKey(string key)
        {
            var businessType = await GetBaseBusinessType(key);
            return businessType == null ? "" : businessType.Name;
        }
    }
}
