// Stand-in for Android.Util (Mono.Android): display metrics of the device, dimension arithmetic and
// small value types.
using System;

namespace Android.Util
{
	public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2, Pt = 3, In = 4, Mm = 5, Fraction = 0, FractionParent = 1, Mask = 15 }

	public interface IAttributeSet : Android.Runtime.IJavaObject { }

	/// <summary>The device's screen: a 10-inch tablet, 1600 x 2560 pixels at density 2 (800 x 1280 dp).</summary>
	public class DisplayMetrics : Java.Lang.Object
	{
		public float Density { get; set; } = 2f;
		public float ScaledDensity { get; set; } = 2f;
		public int WidthPixels { get; set; } = 1600;
		public int HeightPixels { get; set; } = 2560;
		internal float Xdpi { get; set; } = 320f;

		internal void CopyTo(DisplayMetrics other)
		{
			other.Density = Density; other.ScaledDensity = ScaledDensity; other.WidthPixels = WidthPixels; other.HeightPixels = HeightPixels; other.Xdpi = Xdpi;
		}
	}

	public sealed class Size : Java.Lang.Object
	{
		public Size(int width, int height) { Width = width; Height = height; }
		public int Width { get; }
		public int Height { get; }
		public override string ToString() => Width + "x" + Height;
	}

	public class TypedValue : Java.Lang.Object
	{
		public int Data { get; set; }
		public int ResourceId { get; set; }

		public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics) => unit switch
		{
			ComplexUnitType.Px => value,
			ComplexUnitType.Dip => value * metrics.Density,
			ComplexUnitType.Sp => value * metrics.ScaledDensity,
			ComplexUnitType.Pt => value * metrics.Xdpi / 72f,
			ComplexUnitType.In => value * metrics.Xdpi,
			ComplexUnitType.Mm => value * metrics.Xdpi / 25.4f,
			_ => 0f,
		};

		/// <summary>Decodes a "complex" dimension (mantissa, radix, unit) and rounds it to whole pixels, at least 1 when not zero.</summary>
		public static int ComplexToDimensionPixelSize(int data, DisplayMetrics metrics)
		{
			float value = (data & unchecked((int)0xffffff00)) * RadixMultipliers[(data >> 4) & 3];
			float f = ApplyDimension((ComplexUnitType)(data & 15), value, metrics);
			int res = (int)(f >= 0 ? f + 0.5f : f - 0.5f);
			return res != 0 ? res : value == 0 ? 0 : value > 0 ? 1 : -1;
		}

		static readonly float[] RadixMultipliers = { 1.0f / (1 << 8), 1.0f / (1 << 15), 1.0f / (1 << 23), 1.0f / (1L << 31) };
	}
}
