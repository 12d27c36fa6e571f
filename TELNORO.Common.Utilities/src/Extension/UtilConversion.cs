using System;

namespace TELNORO.Common.Utilities.Extension
{
    public static class UtilConversion
    {
        /// <summary>
        /// A plain cast: throws InvalidCastException when obj is not a <typeparamref name="TSource"/>.
        /// </summary>
        public static TSource ICast<TSource>(this object obj)
            => (TSource)obj;

        /// <summary>
        /// Like the as operator: default when obj is null or not a <typeparamref name="TSource"/>.
        /// </summary>
        public static TSource As<TSource>(this object obj)
            => obj is TSource source ? source : default;

        /// <summary>
        /// Cuts val to at most length characters. A null or shorter string comes back as it is.
        /// </summary>
        public static string Truncate(this string val, int length)
            => val != null && val.Length > length ? val.Substring(0, length) : val;

        public static int IntParse(this string val)
            => int.Parse(val);

        /// <summary>
        /// Drops the digits after the given number of decimals, toward zero: 2.789 with 2 gives
        /// 2.78, and -2.789 gives -2.78.
        /// </summary>
        public static decimal TruncateDecimal(this decimal val, int precision)
            => Math.Round(val, precision, MidpointRounding.ToZero);

        /// <summary>
        /// Same as the decimal form. The value goes through decimal, which keeps the 15 significant
        /// digits of a double, so 0.29 with 2 gives 0.29 and not the 0.28 that scaling the binary
        /// value by 100 would give. A double of 2^52 or more has no fraction and comes back as it is.
        /// </summary>
        public static double TruncateDecimal(this double val, int precision)
            => double.IsNaN(val) || Math.Abs(val) >= 4503599627370496d ? val : (double)((decimal)val).TruncateDecimal(precision);
    }
}
