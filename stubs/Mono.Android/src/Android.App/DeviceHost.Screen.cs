// Stand-in for the device's screen and touch input (not a Mono.Android type): Screen() describes
// what the app shows, and the commands (Tap, LongTap, Type, Back, Pick, Photo, Execute) act on the
// numbered lines of the last description, as a person would on the device.
//
// The screen text:
//   == TITLE ==                     the top activity's title ([Activity] Label, or Title set by the app)
//     1. UITextLabel "Welcome"      one numbered line per visible view that shows text or takes a tap
//     2. EditText "" hint "User ID" [type]        or text, depth first: kind (the view's class), text,
//     3. CheckBox "Remember" [ ] [tap]            hint, [x]/[ ] when checkable, [tap], [type], [long],
//     4. LinearLayout "Report 7 | 12/05" [tap]    (disabled), (selected); a tappable group without text
//   -- dialog "Title"                             shows its inner texts
//      message                      then each open dialog, menu or list with its numbered items and
//     5. Button "OK" [tap]          buttons (neutral, negative, positive: left to right), but not those
//                                   of an activity that another covers
//   -- toast: Saved                 then what happened since the last command: toasts, copies,
//   -- error: ...                   intents that left the app, errors the UI thread threw
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Android.Views;
using Android.Widget;
using Android.Text;

namespace Android.App
{
	public sealed partial class DeviceHost
	{
		sealed class Item
		{
			public View View;
			public Activity Window;
			public Action Tap;
			public Action<string> Type;
		}

		List<Item> _items;

		/// <summary>The text of the screen (see the top of this file); its numbers are the ones the commands take.</summary>
		public string Screen()
		{
			var lines = new List<string>();
			var items = new List<Item>();
			var top = TopActivity;
			if (top == null) lines.Add("(no activity: the app is not running)");
			else
			{
				lines.Add("== " + (top.Title ?? top.GetType().Name) + " ==" + (InBackground ? " (the app is in the background)" : ""));
				if (!InBackground && top.ContentView != null) Walk(top.ContentView, top, false, lines, items);
			}
			foreach (var overlay in VisibleOverlays) RenderOverlay(overlay, lines, items);
			if (FilePicker != null) lines.Add("-- the file picker is open: answer with \"pick PATH\"" + (FilePickerMultiple ? " (several: PATH;PATH)" : "") + " or \"back\"");
			if (Camera != null) lines.Add("-- the camera is open: answer with \"photo PATH\" (an image file) or \"back\"");
			lines.AddRange(Events.Select(e => "-- " + e));
			_items = items;
			return string.Join("\n", lines);
		}

		void Add(List<string> lines, List<Item> items, Item item, string description)
		{
			items.Add(item);
			lines.Add($"{items.Count,3}. {description}");
		}

		void Walk(View view, Activity window, bool summarized, List<string> lines, List<Item> items)
		{
			if (view.Visibility != ViewStates.Visible) return;
			bool tappable = IsTappable(view), typeable = view is EditText;
			string text = TextOf(view);
			bool summarizes = false;
			if (tappable || typeable)
			{
				if (text == null && HintOf(view) == null && view is ViewGroup group) { text = Summary(group); summarizes = true; }
				var item = new Item { View = view, Window = window, Tap = () => TapView(view, window) };
				if (view is TextView tv && typeable) item.Type = s => { tv.RequestFocus(); tv.Text = s; };
				Add(lines, items, item, Describe(view, text, tappable, typeable));
			}
			else if (!summarized && (text != null || HintOf(view) != null))
				Add(lines, items, new Item { View = view, Window = window }, Describe(view, text, false, false));

			if (view is ViewGroup children)
				foreach (var child in children.Children.ToList()) Walk(child, window, summarized || summarizes, lines, items);
		}

		static bool IsTappable(View v) => v.HasClickListener || v.HasTouchListener || v.HasLongClickListener || v is CompoundButton || v is Spinner;

		static string TextOf(View v)
		{
			switch (v)
			{
				case TextView tv when tv.Text.Length > 0:
					return (tv.InputType & InputTypes.TextVariationPassword) != 0 ? new string('*', tv.Text.Length) : Display(tv.Text);
				case Spinner s: return s.SelectedText is string t ? Display(t) : null;
				case ProgressBar p: return p.Indeterminate ? "(working)" : p.Progress + "%";
				default: return null;
			}
		}

		static string HintOf(View v) => v is TextView tv && tv.Text.Length == 0 && !string.IsNullOrEmpty(tv.Hint) ? Display(tv.Hint) : null;

		/// <summary>The texts inside a tappable group, of views that take no tap themselves.</summary>
		static string Summary(ViewGroup group)
		{
			var texts = new List<string>();
			void Collect(View v)
			{
				if (v.Visibility != ViewStates.Visible || IsTappable(v) || v is EditText) return;
				if (TextOf(v) is string t) texts.Add(t);
				if (v is ViewGroup g) foreach (var child in g.Children) Collect(child);
			}
			foreach (var child in group.Children) Collect(child);
			return texts.Count == 0 ? null : string.Join(" | ", texts);
		}

		static string Describe(View v, string text, bool tappable, bool typeable)
		{
			var s = new StringBuilder(KindOf(v));
			if (text != null) s.Append(" \"").Append(text).Append('"');
			else if (v is TextView) s.Append(" \"\"");
			if (HintOf(v) is string hint) s.Append(" hint \"").Append(hint).Append('"');
			if (v is CompoundButton cb) s.Append(cb.Checked ? " [x]" : " [ ]");
			if (tappable) s.Append(" [tap]");
			if (typeable) s.Append(" [type]");
			if (v.HasLongClickListener) s.Append(" [long]");
			if (!v.Enabled) s.Append(" (disabled)");
			if (v.Selected) s.Append(" (selected)");
			return s.ToString();
		}

		static string KindOf(View v)
		{
			var name = v.GetType().Name;
			int tick = name.IndexOf('`');
			return tick < 0 ? name : name.Substring(0, tick);
		}

		/// <summary>One line: line breaks as " / ", icon-font glyphs (private use characters) as {f1da}.</summary>
		static string Display(string text)
		{
			var s = new StringBuilder();
			foreach (char c in text.Replace("\r\n", "\n").Trim())
			{
				if (c == '\n') s.Append(" / ");
				else if (c >= '\uE000' && c <= '\uF8FF') s.Append('{').Append(((int)c).ToString("x4")).Append('}');
				else if (!char.IsControl(c)) s.Append(c);
			}
			return s.ToString();
		}

		void RenderOverlay(object overlay, List<string> lines, List<Item> items)
		{
			switch (overlay)
			{
				case AlertDialog d:
					lines.Add(d is DatePickerDialog ? "-- date picker" : d is TimePickerDialog ? "-- time picker" : "-- dialog" + (d.Title != null ? $" \"{Display(d.Title)}\"" : ""));
					if (d.Message != null) lines.AddRange(d.Message.Replace("\r\n", "\n").Split('\n').Select(l => "     " + l));
					if (d is DatePickerDialog date)
						Add(lines, items, new Item { Type = s => date.Date = DateTime.ParseExact(s.Trim(), "yyyy-MM-dd", CultureInfo.InvariantCulture) },
							$"date \"{date.Date:yyyy-MM-dd}\" [type yyyy-MM-dd]");
					if (d is TimePickerDialog time)
						Add(lines, items, new Item { Type = s => time.Time = TimeSpan.ParseExact(s.Trim(), "hh\\:mm", CultureInfo.InvariantCulture) },
							$"time \"{time.Time:hh\\:mm}\" [type HH:mm]");
					for (int i = 0; i < (d.Items?.Length ?? 0); i++)
					{
						int index = i;
						Add(lines, items, new Item { Tap = () => d.ChooseItem(index) }, $"item \"{Display(d.Items[i] ?? "")}\" [tap]");
					}
					if (d.View != null) Walk(d.View, null, false, lines, items);
					foreach (var button in d.Buttons.Where(b => b.Visibility == ViewStates.Visible))
						Add(lines, items, new Item { View = button, Tap = () => TapView(button, null) }, Describe(button, Display(button.Text), true, false));
					break;
				case Dialog:
					lines.Add("-- dialog");
					break;
				case AndroidX.AppCompat.Widget.PopupMenu menu:
					lines.Add("-- menu");
					foreach (var menuItem in menu.Items.ToList())
						Add(lines, items, new Item { Tap = () => menu.Choose(menuItem) }, $"item \"{Display(menuItem.TitleFormatted?.ToString() ?? "")}\" [tap]");
					break;
				case Choices choices:
					lines.Add("-- choose");
					for (int i = 0; i < choices.Adapter.Count; i++)
					{
						int index = i;
						Add(lines, items, new Item { Tap = () => { CloseOverlay(choices); choices.Select(index); } }, $"item \"{Display(choices.Adapter.TextAt(i) ?? "")}\" [tap]");
					}
					break;
			}
		}

		// ---------------------------------------------------------------- commands

		/// <summary>The item numbered n on the last screen, or null (with the reason as an event).</summary>
		Item Find(int n, string command)
		{
			var items = _items;
			if (items == null) { Screen(); items = _items; }
			if (n < 1 || n > items.Count) { AddEvent($"{command} {n}: there is no item {n} on the screen"); return null; }
			var item = items[n - 1];
			if (item.Window != null && VisibleOverlays.Count > 0) { AddEvent($"{command} {n}: a dialog or menu is open over it"); return null; }
			return item;
		}

		static void Dispatch(View view, Activity window, MotionEvent e)
		{
			if (window == null) { view.DispatchTouchEvent(e); return; }
			window.TouchTarget = view;
			try { window.DispatchTouchEvent(e); }
			finally { window.TouchTarget = null; }
		}

		void TapView(View view, Activity window)
		{
			if (!view.Enabled) { AddEvent("the item is disabled: nothing happens"); return; }
			Dispatch(view, window, new MotionEvent(MotionEventActions.Down));
			Dispatch(view, window, new MotionEvent(MotionEventActions.Up));
		}

		/// <summary>Taps item n of the last screen (a finger down and up on it, through its activity).</summary>
		public void Tap(int n) => Command(() =>
		{
			var item = Find(n, "tap");
			if (item == null) return;
			if (item.Tap == null) AddEvent($"tap {n}: the item takes no tap");
			else item.Tap();
		});

		/// <summary>
		/// Presses item n long: the finger goes down, the long click runs; a view that handles touches
		/// itself is held for LongPressHold; then the finger lifts (a handled long click is not also a click).
		/// </summary>
		public void LongTap(int n)
		{
			View view = null; Activity window = null; bool handled = false;
			Command(() =>
			{
				var item = Find(n, "longtap");
				if (item?.View == null) { if (item != null) AddEvent($"longtap {n}: the item takes no long tap"); return; }
				view = item.View; window = item.Window;
				if (!view.Enabled) { AddEvent("the item is disabled: nothing happens"); view = null; return; }
				Dispatch(view, window, new MotionEvent(MotionEventActions.Down));
				handled = view.PerformLongClick();
			});
			if (view == null) return;
			if (view.HasTouchListener) RunFor(LongPressHold);
			Post(() => Dispatch(view, window, new MotionEvent(handled ? MotionEventActions.Cancel : MotionEventActions.Up)));
			RunUntilIdle();
		}

		/// <summary>Types into item n of the last screen: its text becomes TEXT (TextChanged and AfterTextChanged follow).</summary>
		public void Type(int n, string text) => Command(() =>
		{
			var item = Find(n, "type");
			if (item == null) return;
			if (item.Type == null) { AddEvent($"type {n}: the item takes no text"); return; }
			try { item.Type(text ?? ""); }
			catch (FormatException) { AddEvent($"type {n}: \"{text}\" is not in the form the item takes"); }
		});

		/// <summary>The back key: closes the file picker or camera, else the top dialog or menu, else the top activity's OnBackPressed.</summary>
		public void Back() => Command(() =>
		{
			if (FilePicker != null) { var picker = FilePicker; FilePicker = null; picker.TrySetResult(null); AddEvent("the file picker was closed"); return; }
			if (Camera != null) { var camera = Camera; Camera = null; camera.TrySetResult(null); AddEvent("the camera was closed"); return; }
			switch (VisibleOverlays.LastOrDefault())
			{
				case Dialog d when d.Cancelable: d.Cancel(); return;
				case Dialog: AddEvent("back: this dialog cannot be cancelled"); return;
				case AndroidX.AppCompat.Widget.PopupMenu m: m.Dismiss(); return;
				case Choices c: CloseOverlay(c); return;
			}
			TopActivity?.OnBackPressed();
		});

		/// <summary>Answers the open file picker with a file (several for a multiple pick: separated by ';').</summary>
		public void Pick(string path) => Command(() =>
		{
			if (FilePicker == null) { AddEvent("pick: no file picker is open"); return; }
			var paths = (path ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Select(Path.GetFullPath).ToArray();
			if (paths.Length == 0) { AddEvent("pick: give the path of a file"); return; }
			if (paths.FirstOrDefault(p => !File.Exists(p)) is string missing) { AddEvent("pick: no such file: " + missing); return; }
			if (!FilePickerMultiple && paths.Length > 1) { AddEvent("pick: this picker takes one file"); return; }
			var picker = FilePicker; FilePicker = null;
			picker.TrySetResult(paths);
		});

		/// <summary>Answers the open camera with an image file, as the photo it takes.</summary>
		public void Photo(string path) => Command(() =>
		{
			if (Camera == null) { AddEvent("photo: the camera is not open"); return; }
			var full = string.IsNullOrWhiteSpace(path) ? null : Path.GetFullPath(path.Trim());
			if (full == null || !File.Exists(full)) { AddEvent("photo: no such file: " + path); return; }
			var camera = Camera; Camera = null;
			camera.TrySetResult(full);
		});

		/// <summary>
		/// Runs one text command: "tap N", "longtap N", "type N TEXT", "back", "pick PATH", "photo PATH",
		/// "screen" or "quit" (which closes the app's activities). Returns the screen after it, or null after "quit".
		/// </summary>
		public string Execute(string line)
		{
			string text = (line ?? "").Trim();
			int space = text.IndexOf(' ');
			string verb = (space < 0 ? text : text.Substring(0, space)).ToLowerInvariant();
			string rest = space < 0 ? "" : text.Substring(space + 1).Trim();
			string number = rest.Split(' ')[0];
			bool hasNumber = int.TryParse(number, NumberStyles.None, CultureInfo.InvariantCulture, out int n);
			void Usage(string usage) { lock (_stateLock) { _events.Clear(); _events.Add("usage: " + usage); } }

			switch (verb)
			{
				case "":
				case "screen": Post(() => { if (InBackground) BringToFront(); }); RunUntilIdle(); break;
				case "tap": if (hasNumber) Tap(n); else Usage("tap N"); break;
				case "longtap": if (hasNumber) LongTap(n); else Usage("longtap N"); break;
				case "type": if (hasNumber) Type(n, rest.Length > number.Length ? rest.Substring(number.Length + 1) : ""); else Usage("type N TEXT"); break;
				case "back": Back(); break;
				case "pick": Pick(rest); break;
				case "photo": Photo(rest); break;
				case "quit": Post(CloseTask); RunUntilIdle(); HasQuit = true; return null;
				default: Usage("tap N | longtap N | type N TEXT | back | pick PATH | photo PATH | screen | quit"); break;
			}
			return Screen();
		}
	}
}
