using System;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Replicator
{
	/// <summary>
	/// Names a value by source and key, with an optional index (an element, an item key or a
	/// format). Written into text it stands as ${Source.Key} or ${Source.Key[Index]}, which a
	/// StringBinder replaces with the value.
	/// </summary>
	public class BindParameter
	{
		/// <summary>
		/// The source ends at the first '.', the key at '[' or '}'; the index may hold any
		/// character but ']'.
		/// </summary>
		private static readonly Regex _Pattern = new(@"\$\{(?<Source>[^.{}\[\]]+)\.(?<Key>[^{}\[\]]+)(\[(?<Index>[^\]]*)\])?\}");

		public String Source { get; }
		public String Key { get; }
		public String Index { get; }

		public BindParameter(String source, String key)
		{
			this.Source = source;
			this.Key = key;
		}

		public BindParameter(String source, String key, String index)
		{
			this.Source = source;
			this.Key = key;
			this.Index = index;
		}

		/// <summary>
		/// Every placeholder in the text, in order of appearance; one written twice comes twice.
		/// </summary>
		public static IEnumerable<BindParameter> ExtractFromString(String value)
		{
			return (from Match x in _Pattern.Matches(value)
					select x.Groups["Index"].Success
						? new BindParameter(x.Groups["Source"].Value, x.Groups["Key"].Value, x.Groups["Index"].Value)
						: new BindParameter(x.Groups["Source"].Value, x.Groups["Key"].Value)).ToList();
		}

		public override String ToString()
		{
			return this.Index is null ? $"${{{this.Source}.{this.Key}}}" : $"${{{this.Source}.{this.Key}[{this.Index}]}}";
		}
	}
}
