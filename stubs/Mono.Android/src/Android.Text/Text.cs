// Stand-in for Android.Text (Mono.Android): text types, input filters and types, HTML to text, and
// the text-changed event arguments.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using Java.Lang;

namespace Android.Text
{
	/// <summary>The clipboard's text; setting it records the copy with the host (DeviceHost.Clipboard).</summary>
	public class ClipboardManager : Java.Lang.Object
	{
		internal ClipboardManager() { }
		public virtual string Text
		{
			get => global::Android.App.DeviceHost.Current.Clipboard;
			set => global::Android.App.DeviceHost.Current.SetClipboard(value);
		}
	}

	public interface ISpanned : ICharSequence { }
	public interface IEditable : ICharSequence { }

	/// <summary>Plain text with the spans set on it kept beside.</summary>
	public class SpannableString : Java.Lang.Object, ISpanned
	{
		readonly string _text;
		readonly List<(Java.Lang.Object what, int start, int end)> _spans = new List<(Java.Lang.Object, int, int)>();
		public SpannableString(string source) { _text = source ?? ""; }
		/// <summary>
		/// Spans are only recorded, with no bounds check, whereas Android throws
		/// IndexOutOfBoundsException when start or end lies outside the text or end comes before
		/// start.
		/// </summary>
		public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags) => _spans.Add((what, start, end));
		public override string ToString() => _text;
		public IEnumerator<char> GetEnumerator() => _text.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	internal sealed class PlainText : Java.Lang.Object, ISpanned, IEditable
	{
		readonly string _text;
		internal PlainText(string text) { _text = text ?? ""; }
		public override string ToString() => _text;
		public IEnumerator<char> GetEnumerator() => _text.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public enum SpanTypes { ExclusiveInclusive = 17 }

	public enum FromHtmlOptions { ModeLegacy = 0, ModeCompact = 63 }

	public static class Html
	{
		/// <summary>The text of the HTML: line breaks for &lt;br&gt; and block ends, tags dropped, entities decoded.</summary>
		public static ISpanned FromHtml(string source, FromHtmlOptions flags)
		{
			// Android keeps formatting such as bold and links as spans and, in legacy mode,
			// separates blocks with a blank line, whereas this gives plain text with one line
			// break per break or block end.
			string text = Regex.Replace(source ?? "", @"<br\s*/?>|</(p|div|li|h[1-6])>", "\n", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "<[^>]*>", "");
			return new PlainText(WebUtility.HtmlDecode(text).TrimEnd('\n'));
		}
	}

	public interface IInputFilter : Android.Runtime.IJavaObject { }

	/// <summary>Keeps text at most Max characters long.</summary>
	public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
	{
		public InputFilterLengthFilter(int max) { Max = max; }
		internal int Max { get; }
	}

	[Flags]
	public enum InputTypes
	{
		ClassText = 0x1,
		TextVariationPassword = 0x80,
		TextFlagCapCharacters = 0x1000,
		TextFlagNoSuggestions = 0x80000,
	}

	public class TextChangedEventArgs : EventArgs
	{
		public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after) { Text = text; Start = start; BeforeCount = before; AfterCount = after; }
		public IEnumerable<char> Text { get; }
		public int Start { get; }
		public int BeforeCount { get; }
		public int AfterCount { get; }
	}

	public class AfterTextChangedEventArgs : EventArgs
	{
		public AfterTextChangedEventArgs(IEditable editable) { Editable = editable; }
		public IEditable Editable { get; }
	}

	public class TextPaint : Android.Graphics.Paint { }

	public static class TextUtils
	{
		public static bool IsEmpty(string str) => string.IsNullOrEmpty(str);

		public sealed class TruncateAt : Java.Lang.Object
		{
			TruncateAt() { }
			public static TruncateAt End { get; } = new TruncateAt();
			public static TruncateAt Marquee { get; } = new TruncateAt();
		}
	}
}
