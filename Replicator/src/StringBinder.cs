/*
 * Resolves bind parameters found in strings against named sources, each a read-only snapshot of
 * key/value pairs. Replace extracts the parameters, keeps those whose source and key exist, and
 * substitutes each one's text with the value GetValue formats. A parameter's Index can select an
 * element of a collection or act as a format string.
 */
using System;
using System.Reflection;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Replicator
{
	public class StringBinder : IReadOnlyDictionary<String, IReadOnlyDictionary<String, Object>>
	{
		private IDictionary<String, IReadOnlyDictionary<String, Object>> _SourceCollection = new Dictionary<String, IReadOnlyDictionary<String, Object>>();

		public IReadOnlyDictionary<String, Object> this[String key]
		{
			get
			{
				return this._SourceCollection[key];
			}
		}

		public Int32 Count
		{
			get
			{
				return this._SourceCollection.Count;
			}
		}

		public IEnumerable<String> Keys
		{
			get
			{
				return this._SourceCollection.Keys;
			}
		}

		public IEnumerable<IReadOnlyDictionary<String, Object>> Values
		{
			get
			{
				return this._SourceCollection.Values;
			}
		}

		public void Add(String key, IEnumerable<KeyValuePair<String, Object>> value)
		{
			// The pairs are copied, so later changes to the caller's collection are not seen; a
			// duplicate key in value or an already used source name throws ArgumentException.
			this._SourceCollection.Add(key, new ReadOnlyDictionary<String, Object>(value.ToDictionary(x => x.Key, x => x.Value)));
		}

		public String? GetValue(BindParameter parameter)
		{
			// A missing source or key throws KeyNotFoundException; Replace checks both before
			// calling.
			Object? obj = this._SourceCollection[parameter.Source][parameter.Key];

			// Without an Index the value is just its ToString, and a null value gives null.
			if (obj is null || parameter.Index is null)
			{
				return obj?.ToString();
			}

			Type obj_type = obj.GetType();

			// Arrays need a numeric Index: "2" reads element 2, while a non-number throws
			// InvalidCastException.
			if (obj is Array obj_array)
			{
				if (!Int32.TryParse(parameter.Index, out Int32 array_index))
				{
					throw new InvalidCastException("Unable to cast object of type 'System.String' to type 'System.Int32' in BindParameter.Index.");
				}
				return obj_array.GetValue(array_index)?.ToString();
			}

			// Other collections are read through their get_Item indexers, a String-keyed indexer
			// first.
			if (obj is IEnumerable)
			{
				var obj_getter =
					(from x in obj_type.GetMethods()
					 where x.Name == "get_Item"
					 select new { Method = x, Parameter = (from v in x.GetParameters() select v.ParameterType).ToArray() }).ToArray();

				var obj_string_getter =
					obj_getter.FirstOrDefault(x => x.Parameter.Length == 1 && x.Parameter[0] == typeof(String));

				if (obj_string_getter is not null)
				{
					return obj_string_getter.Method.Invoke(obj, new[] { parameter.Index })?.ToString();
				}

				// Otherwise each single-parameter indexer whose key type has a static
				// TryParse(String, out T) is tried; for a List<Int32> with Index "1",
				// Int32.TryParse gives 1 and list[1] is returned.
				foreach (var obj_getter_item in obj_getter)
				{
					if (obj_getter_item.Parameter.Length == 1)
					{
						Type obj_getter_parameter = obj_getter_item.Parameter[0];
						MethodInfo? parameter_convert = obj_getter_parameter.GetMethod("TryParse", new[] { typeof(String), obj_getter_parameter.MakeByRefType() });

						if (parameter_convert is not null)
						{
							Object?[] convert_args = new object?[] { parameter.Index, null };

							if ((Boolean)parameter_convert.Invoke(null, convert_args)!)
							{
								return obj_getter_item.Method.Invoke(obj, new[] { convert_args[1] })?.ToString();
							}
						}
					}
				}
			}

			// Anything else, including a collection no indexer matched, treats Index as a format:
			// the Int32 255 with "X" gives "FF". Without a ToString(String) overload the result is
			// null.
			return (String?)obj_type.GetMethod("ToString", new[] { typeof(String) })?.Invoke(obj, new[] { parameter.Index });
		}

		public String Replace(String value)
		{
			// Parameters are grouped by source, and sources that are not registered are skipped,
			// leaving their text untouched.
			foreach (IGrouping<String, BindParameter> group in from x in BindParameter.ExtractFromString(value) group x by x.Source into x where this._SourceCollection.ContainsKey(x.Key) select x)
			{
				foreach (BindParameter parameter in group)
				{
					if (this._SourceCollection[group.Key].ContainsKey(parameter.Key))
					{
						// Every occurrence of the parameter's text is replaced at once, and a null
						// value removes it.
						value = value.Replace($"{parameter}", this.GetValue(parameter));
					}
				}
			}

			return value;
		}

		public Boolean ContainsKey(String key)
		{
			return this._SourceCollection.ContainsKey(key);
		}

		public Boolean TryGetValue(String key, out IReadOnlyDictionary<String, Object> value)
		{
			return this._SourceCollection.TryGetValue(key, out value);
		}

		public IEnumerator<KeyValuePair<String, IReadOnlyDictionary<String, Object>>> GetEnumerator()
		{
			return this._SourceCollection.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
	}
}
