/*
 * Non-nullable work item id and a label string, without an id.
 */
namespace Jalrinix.Schedule.WorkItemLabels;

public class WorkItemLabelCreateDto
{
    public Guid WorkItemId { get; set; }
    public string Label { get; set; }
}
