using System;
using System.Globalization;

/// <summary>
/// Dates and times as the game's API and messages write them. Dates are in UTC.
/// </summary>
public class DateTimeHelper
{
    public const string STANDARD_DATE_TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

    /// <summary>
    /// The current UTC date and time, e.g. "2019-03-07 14:05:09".
    /// </summary>
    public static string GetCurrentStandardDateTimeInString()
    {
        return GetCurrentDateTimeInString(STANDARD_DATE_TIME_FORMAT);
    }

    /// <summary>
    /// The current UTC date and time in the given format, e.g. "dd-MM-yyyy, HH:mm:ss".
    /// </summary>
    public static string GetCurrentDateTimeInString(string format)
    {
        return DateTime.UtcNow.ToString(format, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Seconds to whole milliseconds, rounded: 1.2345 s gives 1235.
    /// </summary>
    public static long GetTimeInMilliseconds(float seconds)
    {
        return (long)Math.Round(seconds * 1000.0, MidpointRounding.AwayFromZero);
    }
}
