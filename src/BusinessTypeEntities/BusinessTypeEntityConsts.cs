/*
 * Supplies one fixed business-type key string through a static method.
 */
namespace Jalrinix.Schedule.BusinessTypeEntities;

public static class BusinessTypeEntityConsts
{
    public static string GetBaseBusinessType()
    {
        return "suishouji";
    }
}
