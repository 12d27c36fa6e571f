/*
 * Keeps a read-only list of Version objects and answers membership, position and ordering queries
 * against it. The constructor sorts the input once by VersionNumber and sets From and To to the
 * lowest and highest entries; every later query reads that sorted list. String lookups match
 * VersionString exactly. The comparison operators first find an entry equal to the given Version
 * and then compare that entry with it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Replicator
{
    public class VersionRange : IReadOnlyCollection<Version>, IEnumerable<Version>, IEnumerable, IReadOnlyList<Version>
    {
        /// <summary>
        /// Sorted ascending by VersionNumber in the constructor and never reassigned after that.
        /// </summary>
        private ReadOnlyCollection<Version> _VersionCollection;

        public Version this[int index] => _VersionCollection[index];
        public Version From { get; }
        public Version To { get; }


        public int Count => _VersionCollection.Count;

        public VersionRange(IEnumerable<Version> collection)
        {
            // OrderBy is stable, so entries that share a VersionNumber keep their input order, and
            // duplicates are kept. A null collection makes LINQ throw.
            _VersionCollection       = collection.OrderBy(x => x.VersionNumber).ToList().AsReadOnly();
            // An empty input leaves both From and To at their default values.
            this.From = _VersionCollection.FirstOrDefault();
            this.To = _VersionCollection.LastOrDefault();
        }

        public bool ContainsVersion(string version_str) => _VersionCollection.Any(x => x.VersionString == version_str);

        public int IndexOf(Version version) => _VersionCollection.IndexOf(version);

        /// <summary>
        /// Throws VersionException for an unknown string. Otherwise it compares the first entry
        /// with that string against To, so when strings repeat, only the first one decides.
        /// </summary>
        public bool IsFinal(string version_str)
        {
            if (!ContainsVersion(version_str))
                throw new VersionException(version_str);

            return _VersionCollection.First(x => x.VersionString == version_str) == this.To;
        }

        public IEnumerator<Version> GetEnumerator() => _VersionCollection.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => _VersionCollection.GetEnumerator();

        /// <summary>
        /// Each operator takes the first entry equal to version under Version's == and compares it
        /// with version. When no entry matches, the default value takes part in the comparison
        /// instead.
        /// </summary>
        public static bool operator >(VersionRange range, Version version) => range._VersionCollection?.FirstOrDefault(x => x == version) > version;
        public static bool operator <(VersionRange range, Version version) => range._VersionCollection?.FirstOrDefault(x => x == version) < version;
        public static bool operator >=(VersionRange range, Version version) => range._VersionCollection?.FirstOrDefault(x => x == version) >= version;
        public static bool operator <=(VersionRange range, Version version) => range._VersionCollection?.FirstOrDefault(x => x == version) <= version;
        public static bool operator ==(VersionRange range, Version version) => range._VersionCollection?.FirstOrDefault(x => x == version) == version;
        public static bool operator !=(VersionRange range, Version version) => !(range == version);

        public static bool operator >(Version version, VersionRange range) => version > range._VersionCollection?.FirstOrDefault(x => x == version);
        public static bool operator <(Version version, VersionRange range) => version < range._VersionCollection?.FirstOrDefault(x => x == version);
        public static bool operator >=(Version version, VersionRange range) => version >= range._VersionCollection?.FirstOrDefault(x => x == version);
        public static bool operator <=(Version version, VersionRange range) => version <= range._VersionCollection?.FirstOrDefault(x => x == version);
        public static bool operator ==(Version version, VersionRange range) => range == version;
        public static bool operator !=(Version version, VersionRange range) => !(range == version);

        /// <summary>
        /// Equality between two ranges stays reference-based; the == overloads with Version leave
        /// it unchanged.
        /// </summary>
        public override bool Equals(object obj) => base.Equals(obj);
        public override int GetHashCode() => base.GetHashCode();
    }
}
