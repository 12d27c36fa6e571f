/*
 * Fluent helpers for type and null checks, parsing, fractional-part detection, HTTP URI
 * validation, matching against several values and conditional callbacks. Most wrap a single
 * framework call. The refine parsers send the parsed value through TruncateDecimal and then
 * through invariant formatting.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace TELNORO.Common.Utilities.Extension
{
    public static class UtilValidation
    {
        public static bool IsCast<TSource>(this object obj)
            => obj is TSource;

        /// <summary>
        /// Invokes the callback only when obj is a TSource; a null obj never matches, and a null
        /// callback is skipped.
        /// </summary>
        public static void IsCast<TSource>(this object obj, Action<TSource> callback)
        {
            if (obj is TSource source)
            {
                callback?.Invoke(source);
            }
        }

        public static bool IsNotNull(this object obj)
            => obj != null;

        public static bool IsNull(this object obj)
            => obj == null;


        public static bool IsNullOrEmpty(this string val)
            => string.IsNullOrEmpty(val);

        public static bool IsNullOrWhiteSpace(this string val)
            => string.IsNullOrWhiteSpace(val);


        public static bool BoolTryParse(this string val, out bool result)
            => bool.TryParse(val, out result);

        public static bool IntTryParse(this string val, out int result)
            => int.TryParse(val, out result);

        /// <summary>
        /// Decimal, double and float parsing use the current culture's number format.
        /// </summary>
        public static bool DecimalTryParse(this string val, out decimal result)
            => decimal.TryParse(val, out result);

        public static bool DoubleTryParse(this string val, out double result)
            => double.TryParse(val, out result);

        public static bool FloatTryParse(this string val, out float result)
            => float.TryParse(val, out result);

        // https://docs.microsoft.com/zh-tw/dotnet/api/system.enum.tryparse?redirectedfrom=MSDN&view=netcore-2.0#System_Enum_TryParse__1_System_String_System_Boolean_
        public static bool EnumTryParse<TEnum>(this string val, out TEnum result)
            where TEnum : struct
            => Enum.TryParse(val, out result);

        /// <summary>
        /// True when a fractional part remains, e.g. 2.5m gives true and 3.0m gives false.
        /// </summary>
        public static bool HasDecimal(this decimal val)
            => val % decimal.One != decimal.Zero;

        /// <summary>
        /// NaN and the infinities give NaN from % 1, which never equals 0, so they count as having
        /// a decimal part.
        /// </summary>
        public static bool HasDecimal(this double val)
            => ((val % 1) != default(int));
        public static bool HasDecimal(this float val)
            => ((val % 1) != default(int));


        /// <summary>
        /// Parse the string to decimal.<para></para>
        /// And refine result decimal-precision(by decimal value format-like 0.0)
        /// </summary>
        /// <param name="val"></param>
        /// <param name="precision"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public static bool TryParseRefineDecimal(this string val, int precision, out decimal result)
        {
            // This parse uses the current culture. The truncated value is formatted and parsed
            // back with the invariant culture, so that round trip does not depend on the decimal
            // separator; "G29" also drops a decimal's trailing zeros. On failure, result is 0.
            if (decimal.TryParse(val, out decimal target))
            {
                result = decimal.Parse(target.TruncateDecimal(precision)
                                             .ToString("G29", CultureInfo.InvariantCulture),
                                       CultureInfo.InvariantCulture);

                return true;
            }
            else
            {
                result = default;

                return false;
            }
        }

        /// <summary>
        /// Parse the string to double.<para></para>
        /// And refine result double-precision(by decimal value format-like 0.0)
        /// </summary>
        /// <param name="val"></param>
        /// <param name="precision"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public static bool TryParseRefineDouble(this string val, int precision, out double result)
        {
            if (double.TryParse(val, out double target))
            {
                result = double.Parse(target.TruncateDecimal(precision)
                                            .ToString("G29", CultureInfo.InvariantCulture),
                                      CultureInfo.InvariantCulture);

                return true;
            }
            else
            {
                result = default;

                return false;
            }
        }


        public static bool TryCreateHttpUri(this string val, UriKind uri_kind, out Uri result)
        {
            // Requires an absolute http or https URI, so UriKind.Relative always gives false; on
            // failure, result is null.
            var success = Uri.TryCreate(val, uri_kind, out Uri uri) && uri.IsAbsoluteUri && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);

            result = success ? uri : null;

            return success;
        }

        public static bool Equal<TSource>(this TSource obj, params TSource[] args)
        {
            // Returns true at the first arg equal to obj, and false when there are no args. A null
            // obj of reference type throws NullReferenceException as soon as an arg is checked.
            foreach (var arg in args)
            {
                if (obj.Equals(arg))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Counts the args equal to obj and compares that count with args.Length, so no args gives
        /// true. For example, 5.EqualAll(5, 5) is true and 5.EqualAll(5, 6) is false.
        /// </summary>
        public static bool EqualAll<TSource>(this TSource obj, params TSource[] args)
            => args.Where(x => obj.Equals(x)).Count() == args.Length;


        /// <summary>
        /// True if val contains any arg, using ordinal, case-sensitive matching; no args gives
        /// false.
        /// </summary>
        public static bool Contain(this string val, params string[] args)
        {
            foreach (var arg in args)
            {
                if (val.Contains(arg))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Two nulls compare equal; null and any string do not.
        /// </summary>
        public static bool IgnoreCaseCompare(this string first, string second)
            => string.Equals(first, second, StringComparison.OrdinalIgnoreCase);


        /// <summary>
        /// The async form awaits the callback only when val is true and otherwise completes at
        /// once.
        /// </summary>
        public static void Callback(this bool val, Action callback)
        {
            if (val) callback();
        }

        public static async Task CallbackAsync(this bool val, Func<Task> callback)
        {
            if (val) await callback();
        }
    }
}
