/*
 * Work item id and label plus the Guid Id from EntityDto.
 */
using Volo.Abp.Application.Dtos;

namespace Jalrinix.Schedule.WorkItemLabels;

public class WorkItemLabelDto : EntityDto<Guid>
{
    public Guid WorkItemId { get; set; }
    public string Label { get; set; }
}
