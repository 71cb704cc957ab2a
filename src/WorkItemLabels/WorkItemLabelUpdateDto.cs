/*
 * Same two fields as the create shape, with WorkItemId non-nullable.
 */
namespace Jalrinix.Schedule.WorkItemLabels;

public class WorkItemLabelUpdateDto
{
    public Guid WorkItemId { get; set; }
    public string Label { get; set; }
}
