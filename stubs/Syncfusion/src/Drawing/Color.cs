// Stand-in for Syncfusion.Drawing.Color (Syncfusion.Drawing): an RGB colour with alpha, as 008's
// DefaultTemplate uses it for the pie slices and the legend table.
using System;

namespace Syncfusion.Drawing
{
    public struct Color : IEquatable<Color>
    {
        public byte A { get; }
        public byte R { get; }
        public byte G { get; }
        public byte B { get; }

        private Color(byte a, byte r, byte g, byte b)
        {
            A = a;
            R = r;
            G = g;
            B = b;
        }

        public static Color Black => FromArgb(0, 0, 0);
        public static Color White => FromArgb(255, 255, 255);

        /// <summary>
        /// An opaque colour from its red, green and blue parts (0 to 255).
        /// </summary>
        public static Color FromArgb(int red, int green, int blue)
        {
            return new Color(255, (byte)red, (byte)green, (byte)blue);
        }

        public bool Equals(Color other) => A == other.A && R == other.R && G == other.G && B == other.B;
        public override bool Equals(object obj) => obj is Color other && Equals(other);
        public override int GetHashCode() => (A << 24) | (R << 16) | (G << 8) | B;
        public static bool operator ==(Color left, Color right) => left.Equals(right);
        public static bool operator !=(Color left, Color right) => !left.Equals(right);
    }
}
