/*
 * Carries the replacement name, key and description when updating a business type.
 */
namespace Jalrinix.Schedule.BusinessTypeEntities;

public class BusinessTypeEntityUpdateDto
{
    public string Name { get; set; }
    public string Key { get; set; }
    public string Description { get; set; }
}
