/*
 * The four link fields plus Id from EntityDto<Guid>, without tenant or audit data.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.WorkItemBusinesses;

public class WorkItemBusinessDto : EntityDto<Guid>
{
    public Guid WorkItemId { get; set; }
    public string BusinessType { get; set; }
    public Guid? BusinessId { get; set; }
    public Guid? BusinessExecId { get; set; }
}
