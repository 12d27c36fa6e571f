using System;
using System.Dynamic;
using System.Collections.Generic;

namespace Replicator
{
	/// <summary>
	/// Values set and read as members by name, e.g. environment.UserId = "A" then
	/// environment.UserId; reading a name never set fails as for any missing member.
	/// </summary>
	public class DynamicCollection : DynamicObject
	{
		private IDictionary<String, Object> _ValueCollection = new Dictionary<String, Object>();

		public override Boolean TryGetMember(GetMemberBinder binder, out Object result)
		{
			return this._ValueCollection.TryGetValue(binder.Name, out result);
		}

		/// <summary>
		/// Setting a name again replaces its value.
		/// </summary>
		public override Boolean TrySetMember(SetMemberBinder binder, Object value)
		{
			this._ValueCollection[binder.Name] = value;
			return true;
		}

		public override IEnumerable<String> GetDynamicMemberNames()
		{
			return this._ValueCollection.Keys;
		}

		/// <summary>
		/// A read-only view of the same values: members can still be read by name, none can be set.
		/// </summary>
		public ReadOnlyDynamicCollection AsReadOnly()
		{
			return new(this._ValueCollection);
		}
	}
}
