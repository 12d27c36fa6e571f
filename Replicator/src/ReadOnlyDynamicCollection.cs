using System;
using System.Dynamic;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Replicator
{
	/// <summary>
	/// Values read as members by name; setting a member fails. Enumerates its name/value pairs,
	/// so a StringBinder can take it as a source.
	/// </summary>
	public class ReadOnlyDynamicCollection : DynamicObject, IEnumerable<KeyValuePair<String, Object>>
	{
		private IReadOnlyDictionary<String, Object> _ValueCollection;

		internal ReadOnlyDynamicCollection(IDictionary<String, Object> collection)
		{
			this._ValueCollection = new ReadOnlyDictionary<String, Object>(collection);
		}

		public override Boolean TryGetMember(GetMemberBinder binder, out Object result)
		{
			return this._ValueCollection.TryGetValue(binder.Name, out result);
		}

		public override IEnumerable<String> GetDynamicMemberNames()
		{
			return this._ValueCollection.Keys;
		}

		public IEnumerator<KeyValuePair<String, Object>> GetEnumerator()
		{
			return this._ValueCollection.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}
