/*
 * Generic pair of an id and a display name; the caller chooses the key type.
 */
namespace Jalrinix.Schedule.Shared;

public class LookupDto<TKey>
{
    public TKey Id { get; set; }
    public string DisplayName { get; set; }
}
