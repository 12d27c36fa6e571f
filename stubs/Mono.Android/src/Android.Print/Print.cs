// Stand-in for Android.Print (Mono.Android): print attributes and the print adapter with its
// result callbacks, which the app subclasses to turn them into .NET events.
using System;
using Android.OS;
using Android.Runtime;
using Java.Lang;

namespace Android.Print
{
	public sealed class PageRange : Java.Lang.Object
	{
		PageRange(int start, int end) { Start = start; End = end; }
		internal int Start { get; }
		internal int End { get; }
		public static PageRange AllPages { get; } = new PageRange(0, int.MaxValue);
	}

	public sealed class PrintDocumentInfo : Java.Lang.Object
	{
		internal PrintDocumentInfo(string name) { Name = name; }
		internal string Name { get; }
	}

	public sealed class PrintAttributes : Java.Lang.Object
	{
		PrintAttributes() { }
		internal MediaSize Size { get; private set; }
		internal Resolution Dpi { get; private set; }
		internal Margins MinMargins { get; private set; }

		public sealed class Builder : Java.Lang.Object
		{
			readonly PrintAttributes _attributes = new PrintAttributes();
			public Builder SetMediaSize(MediaSize mediaSize) { _attributes.Size = mediaSize; return this; }
			public Builder SetResolution(Resolution resolution) { _attributes.Dpi = resolution; return this; }
			public Builder SetMinMargins(Margins margins) { _attributes.MinMargins = margins; return this; }
			public PrintAttributes Build() => _attributes;
		}

		/// <summary>A paper size in mils (thousandths of an inch).</summary>
		public sealed class MediaSize : Java.Lang.Object
		{
			/// <summary>
			/// No argument is checked in this stub, whereas Android throws IllegalArgumentException
			/// for an empty id or label or for a width or height below 1.
			/// </summary>
			public MediaSize(string id, string label, int widthMils, int heightMils) { Id = id; Label = label; WidthMils = widthMils; HeightMils = heightMils; }
			internal string Id { get; }
			internal string Label { get; }
			public int WidthMils { get; }
			public int HeightMils { get; }
			public static MediaSize IsoA4 { get; } = new MediaSize("ISO_A4", "A4", 8270, 11690);
			public MediaSize AsPortrait() => WidthMils <= HeightMils ? this : new MediaSize(Id, Label, HeightMils, WidthMils);
			public MediaSize AsLandscape() => WidthMils >= HeightMils ? this : new MediaSize(Id, Label, HeightMils, WidthMils);
		}

		public sealed class Resolution : Java.Lang.Object
		{
			/// <summary>
			/// The id and label are dropped and no argument is checked here, whereas Android keeps
			/// both and throws IllegalArgumentException for an empty id or label or a dpi below 1.
			/// </summary>
			public Resolution(string id, string label, int horizontalDpi, int verticalDpi) { HorizontalDpi = horizontalDpi; VerticalDpi = verticalDpi; }
			internal int HorizontalDpi { get; }
			internal int VerticalDpi { get; }
		}

		public sealed class Margins : Java.Lang.Object
		{
			Margins(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
			internal int Left { get; }
			internal int Top { get; }
			internal int Right { get; }
			internal int Bottom { get; }
			public static Margins NoMargins { get; } = new Margins(0, 0, 0, 0);
		}
	}

	public abstract class PrintDocumentAdapter : Java.Lang.Object
	{
		public abstract void OnLayout(PrintAttributes oldAttributes, PrintAttributes newAttributes, CancellationSignal cancellationSignal, LayoutResultCallback callback, Bundle extras);
		public abstract void OnWrite(PageRange[] pages, ParcelFileDescriptor destination, CancellationSignal cancellationSignal, WriteResultCallback callback);

		public abstract class LayoutResultCallback : Java.Lang.Object
		{
			protected LayoutResultCallback(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
			public virtual void OnLayoutFinished(PrintDocumentInfo info, bool changed) { }
			public virtual void OnLayoutFailed(ICharSequence error) { }
			public virtual void OnLayoutCancelled() { }
		}

		public abstract class WriteResultCallback : Java.Lang.Object
		{
			protected WriteResultCallback(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
			public virtual void OnWriteFinished(PageRange[] pages) { }
			public virtual void OnWriteFailed(ICharSequence error) { }
			public virtual void OnWriteCancelled() { }
		}
	}
}
