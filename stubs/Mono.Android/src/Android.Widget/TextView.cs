// Stand-in for Android.Widget text views (Mono.Android): TextView, EditText, Button and the
// compound buttons. Setting the text raises TextChanged and AfterTextChanged as Android's text
// watchers see it (also when the program sets it); input filters limit the length.
using System;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Java.Lang;

namespace Android.Widget
{
	public class TextView : View
	{
		string _text = "";
		IInputFilter[] _filters = new IInputFilter[0];

		public TextView(Context context) : base(context) { }
		public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
		public TextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
		protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public event EventHandler<TextChangedEventArgs> TextChanged;
		public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

		public string Text
		{
			get => _text;
			set => ChangeText(value ?? "");
		}
		public string Hint { get; set; }
		public virtual GravityFlags Gravity { get; set; }
		public virtual InputTypes InputType { get; set; }
		public virtual TextUtils.TruncateAt Ellipsize { get; set; }
		public virtual Typeface Typeface { get; set; }
		public virtual float TextSize { get; set; } = 14;
		internal ColorStateList TextColors { get; private set; }
		internal ColorStateList HintTextColors { get; private set; }
		internal int MaxLines { get; private set; } = int.MaxValue;

		void ChangeText(string text)
		{
			var max = _filters.OfType<InputFilterLengthFilter>().Select(f => f.Max).DefaultIfEmpty(int.MaxValue).Min();
			if (text.Length > max) text = text.Substring(0, max);
			string before = _text;
			_text = text;
			TextChanged?.Invoke(this, new TextChangedEventArgs(text, 0, before.Length, text.Length));
			AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(new PlainText(text)));
		}

		public void SetText(ICharSequence text, BufferType type) => ChangeText(text?.ToString() ?? "");
		public virtual void SetFilters(IInputFilter[] filters) { _filters = filters ?? new IInputFilter[0]; ChangeText(_text); }
		public virtual void SetMaxLines(int maxLines) => MaxLines = maxLines;
		public virtual void SetSingleLine() => SetSingleLine(true);
		public virtual void SetSingleLine(bool singleLine) => MaxLines = singleLine ? 1 : int.MaxValue;
		public virtual void SetTextColor(Color color) => TextColors = ColorStateList.ValueOf(color);
		public virtual void SetTextColor(ColorStateList colors) => TextColors = colors;
		public void SetHintTextColor(ColorStateList colors) => HintTextColors = colors;
		internal ComplexUnitType TextSizeUnit { get; private set; } = ComplexUnitType.Sp;
		/// <summary>
		/// TextSize then reads back the size in the given unit here, where Android's TextSize
		/// getter reports pixels.
		/// </summary>
		public virtual void SetTextSize(ComplexUnitType unit, float size) { TextSizeUnit = unit; TextSize = size; }
		public virtual void SetTypeface(Typeface tf, TypefaceStyle style) => Typeface = Typeface.Create(tf, style);

		public sealed class BufferType : Java.Lang.Object
		{
			BufferType() { }
			public static BufferType Normal { get; } = new BufferType();
			public static BufferType Spannable { get; } = new BufferType();
		}
	}

	public class EditText : TextView
	{
		public EditText(Context context) : base(context) { Init(); }
		public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { Init(); }
		public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Init(); }
		public EditText(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { Init(); }
		protected EditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { Init(); }

		void Init() { Clickable = Focusable = FocusableInTouchMode = LongClickable = true; InputType = InputTypes.ClassText; }

		internal int SelectionStart { get; private set; }
		internal int SelectionEnd { get; private set; }
		public virtual void SelectAll() { SelectionStart = 0; SelectionEnd = Text.Length; }
		/// <summary>
		/// Takes any index without a check here, where Android throws when the index lies beyond
		/// the text.
		/// </summary>
		public virtual void SetSelection(int index) => SelectionStart = SelectionEnd = index;
	}

	public class Button : TextView
	{
		public Button(Context context) : base(context) { Clickable = Focusable = true; }
	}

	public abstract class CompoundButton : Button
	{
		bool _checked;
		protected CompoundButton(Context context) : base(context) { }

		public event EventHandler<CheckedChangeEventArgs> CheckedChange;

		public virtual bool Checked
		{
			get => _checked;
			set { if (_checked == value) return; _checked = value; CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value)); }
		}

		public virtual void Toggle() => Checked = !Checked;

		/// <summary>A tap toggles the button, then the click listener runs.</summary>
		public override bool PerformClick() { Toggle(); return base.PerformClick(); }

		public class CheckedChangeEventArgs : EventArgs
		{
			public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
			public bool IsChecked { get; }
		}
	}

	public class CheckBox : CompoundButton
	{
		public CheckBox(Context context) : base(context) { }
	}

	public class RadioButton : CompoundButton
	{
		public RadioButton(Context context) : base(context) { }
		/// <summary>A radio button only turns on when tapped.</summary>
		public override void Toggle() { if (!Checked) Checked = true; }
	}

	public class Switch : CompoundButton
	{
		public Switch(Context context) : base(context) { }
		public virtual bool ShowText { get; set; }
		public virtual int SwitchPadding { get; set; }
	}
}
