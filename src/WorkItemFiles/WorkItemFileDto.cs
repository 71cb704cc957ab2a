/*
 * Work item id and file token plus the inherited Guid Id.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.WorkItemFiles;

public class WorkItemFileDto : EntityDto<Guid>
{
    public Guid WorkItemId { get; set; }
    public Guid FileToken { get; set; }
}
