/*
 * Non-nullable work item id and Guid file token, with no id of its own.
 */
namespace Jalrinix.Schedule.WorkItemFiles;

public class WorkItemFileCreateDto
{
    public Guid WorkItemId { get; set; }
    public Guid FileToken { get; set; }
}
