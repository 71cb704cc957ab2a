/*
 * Same three settable fields as the create shape, and no id.
 */
namespace Jalrinix.Schedule.UserBusinessTypes;

public class UserBusinessTypeUpdateDto
{
    public string BusinessType { get; set; }
    public Guid? UserId { get; set; }
    public int Frequency { get; set; }
}
