using System;
using System.Globalization;

namespace TELNORO.Common.Utilities.Extension
{
    public static class UtilDateTime
    {
        /// <summary>
        /// Whole seconds since 1970-01-01 UTC. A local or unspecified date is taken as local time.
        /// </summary>
        public static long ConvertToUnixTimestamp(this DateTime date)
            => (long)Math.Floor((date.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds);

        /// <summary>
        /// The date with its time of day set to 00:00:00.
        /// </summary>
        public static DateTime TruncateTime(this DateTime date)
            => date.Date;

        public static DateTime? TruncateTime(this DateTime? date)
            => date?.Date;

        /// <summary>
        /// The database timestamp text, "yyyy-MM-dd HH:mm:ss" in the invariant culture, the form in
        /// which dates are stored and read back.
        /// </summary>
        public static string Default(this DateTime date)
            => date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

        /// <summary>
        /// Null gives null.
        /// </summary>
        public static string Default(this DateTime? date)
            => date?.Default();
    }
}
