/*
 * Identical to the create shape: four link fields, no id or tenant.
 */
namespace Jalrinix.Schedule.WorkItemBusinesses;

public class WorkItemBusinessUpdateDto
{
    public Guid WorkItemId { get; set; }
    public string BusinessType { get; set; }
    public Guid? BusinessId { get; set; }
    public Guid? BusinessExecId { get; set; }
}
