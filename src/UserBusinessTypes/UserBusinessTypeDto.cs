/*
 * UserBusinessType's fields plus the Id from EntityDto<Guid>, leaving out TenantId.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.UserBusinessTypes;

public class UserBusinessTypeDto : EntityDto<Guid>
{
    public string BusinessType { get; set; }
    public Guid? UserId { get; set; }
    public int Frequency { get; set; }
}
