/*
 * Holds a fixed offset from UTC and converts the current time, or a given DateTime, to the clock
 * time at that offset through DateTimeOffset. The static methods do the same for an offset passed
 * in, and ToString prints the offset as signed hours and minutes.
 */
using System;

namespace TELNORO.Common.Utilities.Service
{
    /// <summary>
    /// 
    /// </summary>
    public class TimeZoneOffset
    {
        /// <summary>
        /// 
        /// </summary>
        public TimeSpan Offset { get; }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="ticks"></param>
        public TimeZoneOffset(long ticks)
        {
            // Ticks are 100-nanosecond units, so 36000000000 ticks is one hour.
            Offset = new TimeSpan(ticks);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="hours"></param>
        /// <param name="minutes"></param>
        /// <param name="seconds"></param>
        public TimeZoneOffset(int hours, int minutes, int seconds)
        {
            Offset = new TimeSpan(hours, minutes, seconds);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="days"></param>
        /// <param name="hours"></param>
        /// <param name="minutes"></param>
        /// <param name="seconds"></param>
        public TimeZoneOffset(int days, int hours, int minutes, int seconds)
        {
            Offset = new TimeSpan(days, hours, minutes, seconds);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="days"></param>
        /// <param name="hours"></param>
        /// <param name="minutes"></param>
        /// <param name="seconds"></param>
        /// <param name="milliseconds"></param>
        public TimeZoneOffset(int days, int hours, int minutes, int seconds, int milliseconds)
        {
            Offset = new TimeSpan(days, hours, minutes, seconds, milliseconds);
        }

        /// <summary>
        /// 
        /// </summary>
        public DateTime Now
        {
            get
            {
                DateTimeOffset now = DateTimeOffset.Now;
                // DateTimeOffset.Now carries the machine's local offset. ToOffset moves it to
                // Offset while keeping the same instant, and throws if Offset has leftover seconds
                // or lies beyond 14 hours either way.
                now = now.ToOffset(Offset);
                // DateTime returns the shifted clock time with Kind Unspecified, so the offset
                // itself is not kept.
                return now.DateTime;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="datetime"></param>
        /// <returns></returns>
        public DateTime Convert(DateTime datetime)
        {
            // A DateTime of Kind Utc gets offset zero, and any other Kind is treated as local
            // time. E.g. 12:00 local on a UTC+1 machine, with Offset +05:30, becomes 16:30.
            var new_datetime = new DateTimeOffset(datetime);
            new_datetime = new_datetime.ToOffset(Offset);
            return new_datetime.DateTime;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static DateTime NowToOffset(TimeSpan offset)
        {
            var now = DateTimeOffset.Now;
            now = now.ToOffset(offset);
            return now.DateTime;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="datetime"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static DateTime ToOffset(DateTime datetime, TimeSpan offset)
        {
            var new_datetime = new DateTimeOffset(datetime);
            new_datetime = new_datetime.ToOffset(offset);
            return new_datetime.DateTime;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="minutes"></param>
        /// <returns></returns>
        public static TimeZoneOffset CreateByMinute(int minutes)
        {
            // The minutes go into the hours-minutes-seconds constructor with zero hours, and
            // TimeSpan carries the overflow into hours. So 330 gives 05:30, and -180 gives -03:00.
            return new TimeZoneOffset(0, minutes, 0);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Hours get a + only when positive; negative hours keep the minus from the format, and
            // minutes use their absolute value. So +05:30 prints "+05:30", -03:30 prints "-03:30",
            // and zero prints "00:00".
            var hour = Offset.Hours > 0 ? Offset.Hours.ToString("+00") : Offset.Hours.ToString("00");
            return $"{hour}:{Math.Abs(Offset.Minutes):00}";
        }
    }
}
