// Stand-in for the maker's utility package (Jalrinix.Utility.Date): date helpers.
using System;

namespace Jalrinix.Utility.Date;

public static class DateTimeExtensions
{
    public static DateTime ToEnd(this DateTime dateTime)
    {
        return dateTime.Date.AddDays(1).AddTicks(-1);
    }
}
