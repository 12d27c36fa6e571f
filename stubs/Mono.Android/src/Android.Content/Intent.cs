// Stand-in for Android.Content.Intent, ActivityFlags and ClipData (Mono.Android). An intent that
// names an activity class starts it through Android.App.DeviceHost; any other intent (view a file,
// share) leaves the app and is recorded so that the screen shows it.
using System;
using System.Collections.Generic;
using Uri = Android.Net.Uri;

namespace Android.Content
{
	[Flags]
	public enum ActivityFlags
	{
		GrantReadUriPermission = 0x1,
		ClearTask = 0x8000,
		NewTask = 0x10000000,
	}

	public class Intent : Java.Lang.Object
	{
		public const string ActionView = "android.intent.action.VIEW";
		internal const string ActionSend = "android.intent.action.SEND";
		internal const string ActionChooser = "android.intent.action.CHOOSER";
		internal const string ExtraStream = "android.intent.extra.STREAM";
		internal const string ExtraIntent = "android.intent.extra.INTENT";
		internal const string ExtraTitle = "android.intent.extra.TITLE";

		readonly Dictionary<string, object> _extras = new Dictionary<string, object>();

		public Intent() { }
		public Intent(string action) { Action = action; }
		public Intent(Context packageContext, Type type) { Component = type; }

		internal string Action { get; set; }
		internal string MimeType { get; set; }
		internal ActivityFlags Flags { get; set; }
		/// <summary>The activity class this intent starts; null for an intent handled outside the app.</summary>
		internal Type Component { get; set; }

		public virtual Uri Data { get; set; }
		public virtual ClipData ClipData { get; set; }

		public virtual Intent PutExtra(string name, string value) { _extras[name] = value; return this; }
		internal Intent PutExtraObject(string name, object value) { _extras[name] = value; return this; }
		internal object GetExtraObject(string name) => _extras.TryGetValue(name, out var value) ? value : null;
		public virtual string GetStringExtra(string name) => GetExtraObject(name) as string;
		public virtual bool HasExtra(string name) => _extras.ContainsKey(name);
		public virtual void RemoveExtra(string name) => _extras.Remove(name);

		public virtual Intent SetClass(Context packageContext, Type type) { Component = type; return this; }
		public virtual Intent SetDataAndType(Uri data, string type) { Data = data; MimeType = type; return this; }
		public virtual Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
		public virtual Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }

		public static Intent CreateChooser(Intent target, string title) =>
			new Intent(ActionChooser).PutExtraObject(ExtraIntent, target).PutExtraObject(ExtraTitle, title);

		/// <summary>How the host shows an intent that leaves the app, e.g. "VIEW content://... (application/pdf)".</summary>
		internal string Describe()
		{
			if (Action == ActionChooser && GetExtraObject(ExtraIntent) is Intent target)
				return $"chooser \"{GetExtraObject(ExtraTitle)}\": {target.Describe()}";
			string action = Action?.Substring(Action.LastIndexOf('.') + 1) ?? "(no action)";
			var stream = GetExtraObject(ExtraStream) as Uri;
			return action + (Data != null ? " " + Data : "") + (stream != null ? " " + stream : "") + (MimeType != null ? $" ({MimeType})" : "");
		}
	}

	public class ClipData : Java.Lang.Object
	{
		readonly List<Item> _items = new List<Item>();
		internal ClipData(params Item[] items) { _items.AddRange(items); }
		public int ItemCount => _items.Count;
		public Item GetItemAt(int index) => _items[index];

		public class Item : Java.Lang.Object
		{
			internal Item(Uri uri) { Uri = uri; }
			public Uri Uri { get; }
		}
	}

	/// <summary>The clipboard service; what the app copies is recorded by the host (DeviceHost.Clipboard).</summary>
	public class ClipboardManager : Android.Text.ClipboardManager
	{
		internal ClipboardManager() { }
	}
}
