/*
 * Formats time spans as text for countdowns and idle-time labels.
 */
using System;

public static class TimeSpanExtension
{
  public static string TimeFormat(this TimeSpan ts, bool unit = true)
  {
    if(unit)
    {
      // Only the hours component (0 to 23) is used, so days are dropped: 1 day 2 h 5 m 7 s gives
      // "02h:05m:07s".
      return (ts.Hours < 1 ? "00" : ts.Hours.ToString("00")) + "h:"
      + (ts.Minutes < 1 ? "00" : ts.Minutes.ToString("00")) + "m:"
      + (ts.Seconds < 1 ? "00" : ts.Seconds.ToString("00")) + "s";
    }
    return (ts.Hours < 1 ? "00" : ts.Hours.ToString("00")) + ":"
      + (ts.Minutes < 1 ? "00" : ts.Minutes.ToString("00")) + ":"
      + (ts.Seconds < 1 ? "00" : ts.Seconds.ToString("00")) ;
  }

  public static string TimeFormatGuaJi(this TimeSpan ts)
  {
    // Zero parts are left out: 1 h 0 m 30 s gives "1h30s", and a zero span gives no text.
    return (ts.Hours > 0 ? ts.Hours.ToString("0") + "h" : "")
    + (ts.Minutes > 0 ? ts.Minutes.ToString("0") + "m" : "")
    + (ts.Seconds > 0 ? ts.Seconds.ToString("0") + "s" : "");
  }


}
