// Stand-in for Android.Content.ISharedPreferences (Mono.Android): each preferences name is kept in
// <DeviceHost.FilesRoot>/shared_prefs/<name>.xml, in the XML form Android uses, so values survive a
// new process.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Android.Content
{
	public interface ISharedPreferences : Android.Runtime.IJavaObject
	{
		bool Contains(string key);
		ISharedPreferencesEditor Edit();
		bool GetBoolean(string key, bool defValue);
		float GetFloat(string key, float defValue);
		int GetInt(string key, int defValue);
		string GetString(string key, string defValue);
	}

	public interface ISharedPreferencesEditor : Android.Runtime.IJavaObject
	{
		ISharedPreferencesEditor PutBoolean(string key, bool value);
		ISharedPreferencesEditor PutFloat(string key, float value);
		ISharedPreferencesEditor PutInt(string key, int value);
		ISharedPreferencesEditor PutString(string key, string value);
		ISharedPreferencesEditor Remove(string key);
		void Apply();
		bool Commit();
	}

	internal sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
	{
		static readonly Dictionary<string, SharedPreferences> _open = new Dictionary<string, SharedPreferences>();
		readonly Dictionary<string, object> _values = new Dictionary<string, object>();
		readonly string _file;

		/// <summary>One instance per name, as on Android.</summary>
		internal static SharedPreferences Get(string name)
		{
			lock (_open)
			{
				if (!_open.TryGetValue(name, out var prefs)) _open[name] = prefs = new SharedPreferences(name);
				return prefs;
			}
		}

		SharedPreferences(string name)
		{
			_file = Path.Combine(global::Android.App.DeviceHost.Folder("shared_prefs"), name + ".xml");
			if (!File.Exists(_file)) return;
			foreach (var e in XDocument.Load(_file).Root.Elements())
			{
				string key = (string)e.Attribute("name"), value = (string)e.Attribute("value");
				_values[key] = e.Name.LocalName switch
				{
					"boolean" => bool.Parse(value),
					"int" => int.Parse(value, CultureInfo.InvariantCulture),
					"long" => long.Parse(value, CultureInfo.InvariantCulture),
					"float" => float.Parse(value, CultureInfo.InvariantCulture),
					_ => e.Value,
				};
			}
		}

		public bool Contains(string key) { lock (_values) return _values.ContainsKey(key); }
		public ISharedPreferencesEditor Edit() => new Editor(this);
		public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
		public float GetFloat(string key, float defValue) => Get(key, defValue);
		public int GetInt(string key, int defValue) => Get(key, defValue);
		public string GetString(string key, string defValue) => Get(key, defValue);

		/// <summary>A value stored under another type throws, as Android's ClassCastException does.</summary>
		T Get<T>(string key, T defValue)
		{
			lock (_values)
			{
				if (!_values.TryGetValue(key, out var value)) return defValue;
				return value is T typed ? typed : throw new InvalidCastException($"{value.GetType().Name} cannot be cast to {typeof(T).Name}");
			}
		}

		void Save(List<Action<Dictionary<string, object>>> changes)
		{
			lock (_values)
			{
				changes.ForEach(change => change(_values));
				var map = new XElement("map", _values.Select(x => x.Value switch
				{
					string s => new XElement("string", new XAttribute("name", x.Key), s),
					bool b => new XElement("boolean", new XAttribute("name", x.Key), new XAttribute("value", b ? "true" : "false")),
					int i => new XElement("int", new XAttribute("name", x.Key), new XAttribute("value", i)),
					long l => new XElement("long", new XAttribute("name", x.Key), new XAttribute("value", l)),
					float f => new XElement("float", new XAttribute("name", x.Key), new XAttribute("value", f.ToString("R", CultureInfo.InvariantCulture))),
					_ => null,
				}));
				new XDocument(new XDeclaration("1.0", "utf-8", "yes"), map).Save(_file);
			}
		}

		sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
		{
			readonly SharedPreferences _owner;
			readonly List<Action<Dictionary<string, object>>> _changes = new List<Action<Dictionary<string, object>>>();
			public Editor(SharedPreferences owner) { _owner = owner; }
			ISharedPreferencesEditor Put(string key, object value)
			{
				_changes.Add(values => { if (value == null) values.Remove(key); else values[key] = value; });
				return this;
			}
			public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
			public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);
			public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
			public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
			public ISharedPreferencesEditor Remove(string key) => Put(key, null);
			/// <summary>
			/// Android's Apply updates memory at once and writes the file in the background. This
			/// Apply writes the file before it returns, as Commit does.
			/// </summary>
			public void Apply() => Commit();
			/// <summary>
			/// Always returns true here. A failed write throws from the XML save rather than
			/// returning false, as Android's Commit would.
			/// </summary>
			public bool Commit() { _owner.Save(_changes); _changes.Clear(); return true; }
		}
	}
}
