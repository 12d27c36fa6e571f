// Stand-in for AndroidX.AppCompat.Widget.PopupMenu: shown by Android.App.DeviceHost as a list of
// items; tapping one raises MenuItemClick and closes the menu.
using System;
using Android.Content;
using Android.Views;

namespace AndroidX.AppCompat.Widget
{
	public class PopupMenu : Java.Lang.Object
	{
		readonly Menu _menu = new Menu();
		public PopupMenu(Context context, View anchor) { Context = context; Anchor = anchor; }

		internal Context Context { get; }
		internal View Anchor { get; }
		public IMenu Menu => _menu;
		internal System.Collections.Generic.List<IMenuItem> Items => _menu.Items;

		public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

		public void Show() => global::Android.App.DeviceHost.Current.ShowOverlay(this);
		public void Dismiss() => global::Android.App.DeviceHost.Current.CloseOverlay(this);

		internal void Choose(IMenuItem item)
		{
			Dismiss();
			MenuItemClick?.Invoke(this, new MenuItemClickEventArgs(true, item));
		}

		public class MenuItemClickEventArgs : EventArgs
		{
			public MenuItemClickEventArgs(bool handled, IMenuItem item) { Handled = handled; Item = item; }
			public bool Handled { get; set; }
			public IMenuItem Item { get; set; }
		}
	}
}
