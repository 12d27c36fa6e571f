// Stand-in for Android.Graphics (Mono.Android): colors, typefaces and the small value types the app
// calls. Nothing is drawn; these only hold their values.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Android.Graphics
{
	public struct Color : IEquatable<Color>
	{
		readonly int _argb;
		public Color(int argb) { _argb = argb; }
		public Color(int r, int g, int b, int a = 255) { _argb = (a & 0xff) << 24 | (r & 0xff) << 16 | (g & 0xff) << 8 | (b & 0xff); }

		public byte A => (byte)(_argb >> 24);
		public byte R => (byte)(_argb >> 16);
		public byte G => (byte)(_argb >> 8);
		public byte B => (byte)_argb;
		public int ToArgb() => _argb;

		public static Color Rgb(int red, int green, int blue) => new Color(red, green, blue);

		/// <summary>"#RRGGBB", "#AARRGGBB" or a color name such as "red"; anything else throws (IllegalArgumentException).</summary>
		public static Color ParseColor(string colorString)
		{
			if (colorString != null && colorString.StartsWith("#") && (colorString.Length == 7 || colorString.Length == 9)
				&& uint.TryParse(colorString.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint value))
				return new Color((int)(colorString.Length == 7 ? value | 0xFF000000 : value));
			if (colorString != null && Names.TryGetValue(colorString.ToLowerInvariant(), out int named)) return new Color(named);
			throw new ArgumentException("Unknown color: " + colorString);
		}

		/// <summary>
		/// Android's parseColor also knows names such as cyan, magenta, lightgray, silver and teal.
		/// They are missing from this table, so they throw here.
		/// </summary>
		static readonly Dictionary<string, int> Names = new Dictionary<string, int>
		{
			["black"] = unchecked((int)0xFF000000), ["white"] = -1, ["red"] = unchecked((int)0xFFFF0000), ["green"] = unchecked((int)0xFF00FF00),
			["blue"] = unchecked((int)0xFF0000FF), ["yellow"] = unchecked((int)0xFFFFFF00), ["gray"] = unchecked((int)0xFF888888), ["grey"] = unchecked((int)0xFF888888),
			["darkgray"] = unchecked((int)0xFF444444), ["transparent"] = 0,
		};

		public static Color Black => new Color(unchecked((int)0xFF000000));
		public static Color Blue => new Color(unchecked((int)0xFF0000FF));
		public static Color DarkGray => new Color(unchecked((int)0xFFA9A9A9));
		public static Color Gray => new Color(unchecked((int)0xFF808080));
		public static Color Green => new Color(unchecked((int)0xFF008000));
		public static Color Purple => new Color(unchecked((int)0xFF800080));
		public static Color Red => new Color(unchecked((int)0xFFFF0000));
		public static Color Transparent => new Color(0x00FFFFFF);
		public static Color White => new Color(unchecked((int)0xFFFFFFFF));
		public static Color WhiteSmoke => new Color(unchecked((int)0xFFF5F5F5));
		public static Color Yellow => new Color(unchecked((int)0xFFFFFF00));

		public static implicit operator int(Color c) => c._argb;
		public static bool operator ==(Color left, Color right) => left._argb == right._argb;
		public static bool operator !=(Color left, Color right) => left._argb != right._argb;
		public bool Equals(Color other) => _argb == other._argb;
		public override bool Equals(object obj) => obj is Color c && c._argb == _argb;
		public override int GetHashCode() => _argb;
		public override string ToString() => "#" + ((uint)_argb).ToString("X8");
	}

	public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

	/// <summary>A font, known by its resource id or family name; no glyphs are loaded.</summary>
	public class Typeface : Java.Lang.Object
	{
		internal Typeface(string family, TypefaceStyle style) { Family = family; Style = style; }
		internal string Family { get; }
		internal TypefaceStyle Style { get; }
		public static Typeface Default { get; } = new Typeface("sans-serif", TypefaceStyle.Normal);
		public static Typeface DefaultBold { get; } = new Typeface("sans-serif", TypefaceStyle.Bold);
		public static Typeface Create(Typeface family, TypefaceStyle style) => new Typeface(family?.Family ?? Default.Family, style);
	}

	public class Paint : Java.Lang.Object
	{
		public Typeface Typeface { get; private set; }
		public virtual Typeface SetTypeface(Typeface typeface) => Typeface = typeface;
	}

	public class Point : Java.Lang.Object
	{
		public Point(int x, int y) { X = x; Y = y; }
		public int X { get; set; }
		public int Y { get; set; }
	}

	public sealed class Rect : Java.Lang.Object
	{
		public int Left { get; set; }
		public int Top { get; set; }
		public int Right { get; set; }
		public int Bottom { get; set; }
	}

	public class PorterDuff : Java.Lang.Object
	{
		public sealed class Mode : Java.Lang.Object
		{
			Mode() { }
			public static Mode SrcAtop { get; } = new Mode();
		}
	}
}
