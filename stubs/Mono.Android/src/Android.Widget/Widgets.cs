// Stand-in for the rest of Android.Widget that the app calls (Mono.Android): spinner and adapters,
// Filter, Toast. A toast is recorded by Android.App.DeviceHost so that the screen shows it.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Views;
using Java.Lang;

namespace Android.Widget
{
	public abstract class AdapterView : ViewGroup
	{
		protected AdapterView(Context context) : base(context) { }

		public interface IOnItemSelectedListener : Android.Runtime.IJavaObject
		{
			void OnItemSelected(AdapterView parent, View view, int position, long id);
			void OnNothingSelected(AdapterView parent);
		}
	}

	public interface ISpinnerAdapter : Android.Runtime.IJavaObject
	{
		int Count { get; }
	}

	public abstract class BaseAdapter : Java.Lang.Object
	{
		public abstract int Count { get; }
		internal virtual string TextAt(int position) => null;
	}

	public class ArrayAdapter<T> : BaseAdapter, ISpinnerAdapter
	{
		readonly IList<T> _objects;
		public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects) { _objects = objects; }
		public override int Count => _objects.Count;
		internal override string TextAt(int position) => _objects[position]?.ToString();
	}

	/// <summary>A tap opens the list of the adapter's items (shown by the host); picking one selects it.</summary>
	public class Spinner : AdapterView
	{
		int _selected = -1;
		public Spinner(Context context) : base(context) { Clickable = true; }
		public ISpinnerAdapter Adapter { get; set; }
		public IOnItemSelectedListener OnItemSelectedListener { get; set; }
		internal int SelectedItemPosition => Adapter == null || Adapter.Count == 0 ? -1 : System.Math.Max(0, _selected);
		internal string SelectedText => SelectedItemPosition < 0 ? null : (Adapter as BaseAdapter)?.TextAt(SelectedItemPosition);

		public override bool PerformClick()
		{
			base.PerformClick();
			if (Adapter is BaseAdapter adapter) global::Android.App.DeviceHost.Current.ShowChoices(this, adapter, Select);
			return true;
		}

		internal void Select(int position)
		{
			_selected = position;
			OnItemSelectedListener?.OnItemSelected(this, null, position, position);
		}
	}

	/// <summary>Filtering runs on a worker thread; the results are published on the UI thread, as on Android.</summary>
	public abstract class Filter : Java.Lang.Object
	{
		readonly object _order = new object();

		protected abstract FilterResults PerformFiltering(ICharSequence constraint);
		protected abstract void PublishResults(ICharSequence constraint, FilterResults results);

		public void InvokeFilter(string constraint)
		{
			Task.Run(() =>
			{
				lock (_order)
				{
					var text = constraint == null ? null : new Java.Lang.String(constraint);
					var results = PerformFiltering(text);
					Looper.MainLooper.Post(() => PublishResults(text, results));
				}
			});
		}

		public class FilterResults : Java.Lang.Object
		{
			public Java.Lang.Object Values { get; set; }
			public int Count { get; set; }
		}
	}

	public enum ToastLength { Short = 0, Long = 1 }

	public class Toast : Java.Lang.Object
	{
		readonly string _text;
		Toast(string text) { _text = text; }
		public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);
		public virtual void Show() => global::Android.App.DeviceHost.Current.ShowToast(_text);
	}
}
