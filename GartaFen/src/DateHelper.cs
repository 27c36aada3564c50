/*
 * Small date helpers built on DateTime.Compare and culture-dependent standard format strings.
 */
using System;

internal static class DateHelper
{
    internal static string GetNowText()
    {
        return DateTime.Now.ToString("G");
    }

    internal static bool IsBefore(DateTime data, DateTime referencia)
    {
        if (DateTime.Compare(data, referencia) < 0)
        {
            return true;
        }

        return false;
    }

    internal static bool IsNotAfter(DateTime data, DateTime referencia)
    {
        // Equal instants count as not after, so this returns true for them.
        if (DateTime.Compare(data, referencia) > 0)
        {
            return false;
        }

        return true;
    }

    internal static bool IsSameDate(DateTime data, DateTime referencia)
    {
        // DateTime.Compare looks at the full tick count, so two times on the same day but a second
        // apart are not equal.
        if (DateTime.Compare(data, referencia) == 0)
        {
            return true;
        }

        return false;
    }

    internal static string FormatDate(DateTime data)
    {
        return data.ToString("d");
    }

    internal static string FormatTime(DateTime data)
    {
        return data.ToString("T");
    }
}
