/*
 * Business type, optional user id and frequency, without an id or tenant.
 */
namespace Jalrinix.Schedule.UserBusinessTypes;

public class UserBusinessTypeCreateDto
{
    public string BusinessType { get; set; }
    public Guid? UserId { get; set; }
    public int Frequency { get; set; }
}
