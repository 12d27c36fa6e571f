/*
 * Pairs a numeric version key with its text form in the Version value type, and supplies
 * VersionException, a ReplicatorException subtype for version errors. The ordering operators and
 * ==/!= look only at VersionNumber, while Equals and GetHashCode use both fields. Internal factory
 * methods build the exception messages for bad-format, out-of-range and not-in-range versions and
 * put the offending text into Source.
 */
using System;
using System.Runtime.Serialization;

#nullable enable
namespace Replicator
{
    #region Version
    public readonly struct Version
    {
        public long VersionNumber { get; }

        public string VersionString { get; }

        /// <summary>
        /// Neither argument is checked, and default(Version) has VersionNumber 0 and a null
        /// VersionString.
        /// </summary>
        public Version(long version_num, string version_str)
        {
            VersionNumber = version_num;
            VersionString = version_str;
        }

        public static bool operator >(Version from, Version to) => from.VersionNumber > to.VersionNumber;

        public static bool operator <(Version from, Version to) => from.VersionNumber < to.VersionNumber;

        public static bool operator >=(Version from, Version to) => from.VersionNumber >= to.VersionNumber;

        public static bool operator <=(Version from, Version to) => from.VersionNumber <= to.VersionNumber;

        /// <summary>
        /// Compares only the numbers, so new Version(5, "5") == new Version(5, "5.0") is true,
        /// while Equals on the same pair returns false.
        /// </summary>
        public static bool operator ==(Version from, Version to) => from.VersionNumber == to.VersionNumber;

        public static bool operator !=(Version from, Version to) => !(from == to);

        public override bool Equals(object? obj)
        {
            if(obj is Version)
            {
                Version v = (Version)obj;

                if(VersionNumber == v.VersionNumber)
                {
                    // Equal numbers are not enough here: the strings must also match, using
                    // ordinal, case-sensitive string equality.
                    return VersionString == v.VersionString;
                }
            }

            return false;
        }

        /// <summary>
        /// Hashes both fields, which matches Equals but not ==.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(VersionNumber, VersionString);

        /// <summary>
        /// Lets a Version be passed directly where a long or string is expected; the string
        /// conversion yields null for a default Version.
        /// </summary>
        public static implicit operator long(Version version) => version.VersionNumber;
        public static implicit operator string(Version version) => version.VersionString;
    }
    #endregion

    #region Class
    public class VersionException : ReplicatorException
    {
        public VersionException() { }

        public VersionException(string? message) : base(message) { }

        public VersionException(string? message, string? source) : base(message, source) { }

        public VersionException(string? message, Exception? inner_exception) : base(message, inner_exception) { }

        public VersionException(string? message, string? source, Exception? inner_exception) : base(message, source, inner_exception) { }

        protected VersionException(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Each factory passes version_str as the source, so a catcher can read the rejected text
        /// from Source as well as from the message.
        /// </summary>
        internal static VersionException VersionInvalidFormat(string version_str)
            => new VersionException($"Specified version was not a valid format. (Version '{version_str}')", version_str);

        internal static VersionException VersionOutOfRange(string version_str)
            => new VersionException($"Specified version was out of the range of valid values. (Version '{version_str}')", version_str);

        internal static VersionException VersionNotPresentInVersionRange(string version_str)
            => new VersionException($"The given version '{version_str}' was not present in the version range.", version_str);
    }
    #endregion

}
#nullable disable
