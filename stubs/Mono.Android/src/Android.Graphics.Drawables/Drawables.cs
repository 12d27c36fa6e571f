// Stand-in for Android.Graphics.Drawables (Mono.Android): drawables hold the shape and colors they
// are given; nothing is drawn.
using Android.Content.Res;
using Android.Graphics;

namespace Android.Graphics.Drawables
{
	public enum ShapeType { Rectangle = 0, Oval = 1, Line = 2, Ring = 3 }

	public abstract class Drawable : Java.Lang.Object
	{
		internal Color? ColorFilter { get; private set; }
		/// <summary>
		/// The mode is ignored in this stub and only the color is kept. Android tints the drawable
		/// by the color with the given blend mode.
		/// </summary>
		public virtual void SetColorFilter(Color color, PorterDuff.Mode mode) => ColorFilter = color;
	}

	internal sealed class BitmapDrawable : Drawable
	{
		internal BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }
		internal Bitmap Bitmap { get; }
	}

	public class GradientDrawable : Drawable
	{
		float[] _radii;
		public GradientDrawable() { }
		public GradientDrawable(Orientation orientation, int[] colors) { GradientOrientation = orientation; Colors = colors; }

		internal Orientation GradientOrientation { get; }
		internal int[] Colors { get; }
		internal ShapeType Shape { get; private set; }
		internal ColorStateList FillColor { get; private set; }
		internal float CornerRadius { get; private set; }
		internal int StrokeWidth { get; private set; }
		internal ColorStateList StrokeColor { get; private set; }

		public void SetColor(ColorStateList colorStateList) => FillColor = colorStateList;
		public void SetColor(int argb) => FillColor = ColorStateList.ValueOf(new global::Android.Graphics.Color(argb));
		public void SetShape(ShapeType shape) => Shape = shape;
		public void SetCornerRadius(float radius) { CornerRadius = radius; _radii = null; }
		public void SetCornerRadii(float[] radii) => _radii = radii;
		public float[] GetCornerRadii() => _radii == null ? null : (float[])_radii.Clone();
		public void SetStroke(int width, ColorStateList colorStateList) { StrokeWidth = width; StrokeColor = colorStateList; }

		public sealed class Orientation : Java.Lang.Object
		{
			Orientation() { }
			public static Orientation TopBottom { get; } = new Orientation();
		}
	}

	public class RippleDrawable : Drawable
	{
		/// <summary>Android's order is (color, content, mask); the parameter names are the ones the app's calls use (content: is the last).</summary>
		public RippleDrawable(ColorStateList color, Drawable mask, Drawable content) { Color = color; Content = mask; Mask = content; }
		internal ColorStateList Color { get; }
		internal Drawable Content { get; }
		internal Drawable Mask { get; }
	}
}
