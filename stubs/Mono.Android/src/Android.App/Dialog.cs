// Stand-in for Android.App dialogs (Mono.Android): Dialog, AlertDialog with its Builder, and the
// date and time pickers. A shown dialog is listed by Android.App.DeviceHost on the screen with its
// title, message, items, content and buttons; its buttons are real Button views, so a tap runs the
// listener the button has (by default: the builder's handler, then the dialog closes).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.App
{
	public class Dialog : Java.Lang.Object, IDialogInterface
	{
		public Dialog(Context context) { Context = context; }

		public Context Context { get; }
		public bool IsShowing { get; private set; }
		internal bool Cancelable { get; set; } = true;

		public event EventHandler DismissEvent;
		public event EventHandler CancelEvent;

		public virtual void Show()
		{
			if (IsShowing) return;
			IsShowing = true;
			DeviceHost.Current.ShowOverlay(this);
		}

		public virtual void Dismiss()
		{
			if (!IsShowing) return;
			IsShowing = false;
			DeviceHost.Current.CloseOverlay(this);
			DismissEvent?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>Closing without an answer (the back key); CancelEvent, then the dismissal.</summary>
		public virtual void Cancel()
		{
			CancelEvent?.Invoke(this, EventArgs.Empty);
			Dismiss();
		}

		public void SetCancelable(bool flag) => Cancelable = flag;
	}

	public class AlertDialog : Dialog
	{
		readonly Dictionary<int, Button> _buttons = new Dictionary<int, Button>();

		protected AlertDialog(Context context) : base(context) { }

		internal string Title { get; set; }
		internal string Message { get; set; }
		internal string[] Items { get; set; }
		internal EventHandler<DialogClickEventArgs> ItemsHandler { get; set; }
		internal View View { get; set; }
		/// <summary>Neutral, negative, positive: the order the buttons stand in, left to right.</summary>
		internal IEnumerable<Button> Buttons { get { foreach (var which in new[] { DialogButtonType.Neutral, DialogButtonType.Negative, DialogButtonType.Positive }) if (_buttons.TryGetValue((int)which, out var b)) yield return b; } }

		/// <summary>The button of that kind (DialogButtonType), or null when the dialog has none.</summary>
		public Button GetButton(int whichButton) => _buttons.TryGetValue(whichButton, out var button) ? button : null;

		internal void SetButton(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler)
		{
			var button = new Button(Context) { Text = text ?? "" };
			button.SetOnClickListener(new ButtonListener(this, (int)which, handler));
			_buttons[(int)which] = button;
		}

		internal void ChooseItem(int index)
		{
			ItemsHandler?.Invoke(this, new DialogClickEventArgs(index));
			Dismiss();
		}

		sealed class ButtonListener : Java.Lang.Object, View.IOnClickListener
		{
			readonly AlertDialog _dialog;
			readonly int _which;
			readonly EventHandler<DialogClickEventArgs> _handler;
			public ButtonListener(AlertDialog dialog, int which, EventHandler<DialogClickEventArgs> handler) { _dialog = dialog; _which = which; _handler = handler; }
			public void OnClick(View v) { _handler?.Invoke(_dialog, new DialogClickEventArgs(_which)); _dialog.Dismiss(); }
		}

		public class Builder : Java.Lang.Object
		{
			readonly AlertDialog _dialog;
			public Builder(Context context) { _dialog = new AlertDialog(context); }
			public Builder(Context context, int themeResId) : this(context) { }

			public virtual Builder SetTitle(string title) { _dialog.Title = title; return this; }
			public virtual Builder SetMessage(string message) { _dialog.Message = message; return this; }
			public virtual Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { _dialog.SetButton(DialogButtonType.Positive, text, handler); return this; }
			public virtual Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { _dialog.SetButton(DialogButtonType.Negative, text, handler); return this; }
			public virtual Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { _dialog.SetButton(DialogButtonType.Neutral, text, handler); return this; }
			public virtual Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) { _dialog.Items = items; _dialog.ItemsHandler = handler; return this; }
			public virtual Builder SetView(View view) { _dialog.View = view; return this; }
			public virtual Builder SetCancelable(bool cancelable) { _dialog.Cancelable = cancelable; return this; }
			public virtual AlertDialog Create() => _dialog;
			public virtual AlertDialog Show() { _dialog.Show(); return _dialog; }
		}
	}

	/// <summary>Shows a date (typed as yyyy-MM-dd on the screen); OK raises DateSet.</summary>
	public class DatePickerDialog : AlertDialog
	{
		public DatePickerDialog(Context context) : base(context)
		{
			SetButton(DialogButtonType.Negative, "Cancel", null);
			SetButton(DialogButtonType.Positive, "OK", (s, e) => DateSet?.Invoke(this, new DateSetEventArgs(Date)));
		}

		internal DateTime Date { get; set; } = DateTime.Today;
		public event EventHandler<DateSetEventArgs> DateSet;
		public void UpdateDate(DateTime date) => Date = date.Date;

		public class DateSetEventArgs : EventArgs
		{
			public DateSetEventArgs(DateTime date) { Date = date; }
			public DateTime Date { get; }
		}
	}

	/// <summary>Shows a time (typed as HH:mm on the screen); OK calls back with it.</summary>
	public class TimePickerDialog : AlertDialog
	{
		public TimePickerDialog(Context context, EventHandler<TimeSetEventArgs> callBack, int hourOfDay, int minute, bool is24HourView) : base(context)
		{
			Time = new TimeSpan(hourOfDay, minute, 0);
			SetButton(DialogButtonType.Negative, "Cancel", null);
			SetButton(DialogButtonType.Positive, "OK", (s, e) => callBack?.Invoke(this, new TimeSetEventArgs(Time.Hours, Time.Minutes)));
		}

		internal TimeSpan Time { get; set; }

		public class TimeSetEventArgs : EventArgs
		{
			public TimeSetEventArgs(int hourOfDay, int minute) { HourOfDay = hourOfDay; Minute = minute; }
			public int HourOfDay { get; }
			public int Minute { get; }
		}
	}
}
