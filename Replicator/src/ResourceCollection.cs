/*
 * Holds named resources that can be added until a run starts and is then frozen: AsReadOnly wraps
 * the inner dictionary, after which Add throws NotSupportedException and IsReadOnly is true.
 */
using System.Collections;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Replicator
{
	public class ResourceCollection : IReadOnlyDictionary<String, IResource>
	{
		private IDictionary<String, IResource> _ResourceCollection = new Dictionary<String, IResource>();

		public IResource this[String key]
		{
			get
			{
				// A missing key throws KeyNotFoundException; TryGetValue returns false instead.
				return this._ResourceCollection[key];
			}
		}

		public Boolean IsReadOnly
		{
			get
			{
				return this._ResourceCollection.IsReadOnly;
			}
		}

		public Int32 Count
		{
			get
			{
				return this._ResourceCollection.Count;
			}
		}

		public IEnumerable<String> Keys
		{
			get
			{
				return this._ResourceCollection.Keys;
			}
		}

		public IEnumerable<IResource> Values
		{
			get
			{
				return this._ResourceCollection.Values;
			}
		}

		public void Add(String key, IResource value)
		{
			// A duplicate key throws ArgumentException.
			this._ResourceCollection.Add(key, value);
		}

		public Boolean ContainsKey(String key)
		{
			return this._ResourceCollection.ContainsKey(key);
		}

		public Boolean TryGetValue(String key, out IResource value)
		{
			return this._ResourceCollection.TryGetValue(key, out value);
		}

		public IEnumerator<KeyValuePair<String, IResource>> GetEnumerator()
		{
			return this._ResourceCollection.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		internal void AsReadOnly()
		{
			// Only this wrapper stays reachable, so nothing can change the collection afterwards.
			this._ResourceCollection = new ReadOnlyDictionary<String, IResource>(this._ResourceCollection);
		}
	}
}
