/*
 * Filter text and paging for a lookup; MaxResultCount defaults to 10 and SkipCount to 0.
 */
namespace Jalrinix.Schedule.Shared;

public class LookupRequestDto
{
    public string Filter { get; set; }
    public int SkipCount { get; set; }
    public int MaxResultCount { get; set; } = 10;
}
