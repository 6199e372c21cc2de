/*
 * Time helpers built on UTC and the Unix epoch: the local offset as a sign plus HH:MM,
 * whole-second Unix timestamps and their inverse, a UTC date stamp, English "time ago" phrases
 * from a string table, and clock-style durations.
 */
using System.Collections.Generic;

using UnityEngine;

public sealed class TimeUtil
{
    public const int DT_MINUTE = 60;
    public const int DT_HOUR = 3600;
    public const int DT_DAY = 86400;

    public static readonly System.DateTime UNIX_EPOCH = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
    /// <summary>
    /// Text pieces for ConvertTimeAgo; entries with {0} take the rounded count.
    /// </summary>
    public static readonly Dictionary<string, string> TIMEAGO_STRINGS = new Dictionary<string, string>()
    {
        {"prefixAgo", string.Empty},
        {"prefixFromNow", string.Empty},
        {"suffixAgo", "ago"},
        {"suffixFromNow", "from now"},
        {"seconds", "less than a minute"},
        {"minute", "about a minute"},
        {"minutes", "{0} minutes"},
        {"hour", "about an hour"},
        {"hours", "about {0} hours"},
        {"day", "a day"},
        {"days", "{0} days"},
        {"wordSeparator", " "},
    };

    public static string GetTimeZoneOffset()
    {
        // The offset is local time minus UTC, in minutes; an offset of 330 gives "+05:30".
        int tzMinutes = System.Convert.ToInt32((System.DateTime.Now - System.DateTime.UtcNow).TotalMinutes);
        // A zero offset takes "-", giving "-00:00".
        string tzSign = tzMinutes > 0 ? "+" : "-";
        tzMinutes = Mathf.Abs(tzMinutes);
        return string.Format("{0}{1:00}:{2:00}", tzSign, Mathf.FloorToInt(tzMinutes / (float)DT_MINUTE), (tzMinutes % DT_MINUTE));
    }

    public static int GetTimeStamp()
    {
        // Convert.ToInt32 rounds the fractional seconds to the nearest whole second rather than
        // truncating.
        return System.Convert.ToInt32((System.DateTime.UtcNow - UNIX_EPOCH).TotalSeconds);
    }

    public static System.DateTime ConvertTimeStampToDateTime(int _timestamp)
    {
        return UNIX_EPOCH.AddSeconds(_timestamp);
    }

    public static string GetYYYYMMDD()
    {
        return System.DateTime.UtcNow.ToString("yyyyMMdd");
    }

    public static string ConvertTimeAgo(int seconds)
    {
        int _seconds = seconds;

        string prefix = string.Empty;
        string suffix = string.Empty;
        // Zero or positive seconds read as past ("ago"); negative values are negated and read as
        // future ("from now").
        if(_seconds >= 0)
        {
            prefix = TIMEAGO_STRINGS["prefixAgo"];
            suffix = TIMEAGO_STRINGS["suffixAgo"];
        }
        else
        {
            _seconds = -_seconds;
            prefix = TIMEAGO_STRINGS["prefixFromNow"];
            suffix = TIMEAGO_STRINGS["suffixFromNow"];
        }
        string result = string.Empty;
        // The thresholds are strict, so exactly 86400 falls to hours and gives "about 24 hours",
        // and 7000 seconds rounds to "about 2 hours".
        if(_seconds > DT_DAY)
        {
            _seconds = Mathf.RoundToInt(_seconds / (float)DT_DAY);
            result = (_seconds == 1) ? TIMEAGO_STRINGS["day"] : string.Format(TIMEAGO_STRINGS["days"], _seconds);
        }
        else if(_seconds > DT_HOUR)
        {
            _seconds = Mathf.RoundToInt(_seconds / (float)DT_HOUR);
            result = (_seconds == 1) ? TIMEAGO_STRINGS["hour"] : string.Format(TIMEAGO_STRINGS["hours"], _seconds);
        }
        else if(_seconds > DT_MINUTE)
        {
            _seconds = Mathf.RoundToInt(_seconds / (float)DT_MINUTE);
            result = (_seconds == 1) ? TIMEAGO_STRINGS["minute"] : string.Format(TIMEAGO_STRINGS["minutes"], _seconds);
        }
        else
        {
            result = TIMEAGO_STRINGS["seconds"];
        }

        // The prefixes are empty, so results begin with the separator; 120 gives " 2 minutes ago".
        return prefix + TIMEAGO_STRINGS["wordSeparator"] + result + TIMEAGO_STRINGS["wordSeparator"] + suffix;
    }

    public static string ConvertTime_HHMMSS(int seconds, bool forceDisplayHours)
    {
        int _seconds = seconds;
        // The sign is dropped, so -75 formats the same as 75.
        if(_seconds < 0)
        {
            _seconds = -_seconds;
        }
        // Hours do not wrap at 24; 3725 gives "01:02:05", and 125 gives "02:05" unless hours are
        // forced.
        int rh = Mathf.FloorToInt(_seconds / (DT_MINUTE * (float)DT_MINUTE));
        int rm = Mathf.FloorToInt(_seconds / (float)DT_MINUTE) % DT_MINUTE;
        int rs = (_seconds % DT_MINUTE);

        if(rh > 0 || forceDisplayHours)
            return string.Format("{0:00}:{1:00}:{2:00}", rh, rm, rs);
        return string.Format("{0:00}:{1:00}", rm, rs);
    }

    public static string ConvertTime_HHMMSS(int seconds)
    {
        return ConvertTime_HHMMSS(seconds, false);
    }

    public static string ConvertTime_HHMMSS(float seconds, bool forceDisplayHours)
    {
        // Floors the float, so 59.9 counts as 59 seconds.
        return ConvertTime_HHMMSS(Mathf.FloorToInt(seconds), forceDisplayHours);
    }

    public static string ConvertTime_HHMMSS(float seconds)
    {
        return ConvertTime_HHMMSS(Mathf.FloorToInt(seconds), false);
    }
}
