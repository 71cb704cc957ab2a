/*
 * Same two fields as the create shape; both are non-nullable Guids.
 */
namespace Jalrinix.Schedule.WorkItemFiles;

public class WorkItemFileUpdateDto
{
    public Guid WorkItemId { get; set; }
    public Guid FileToken { get; set; }
}
