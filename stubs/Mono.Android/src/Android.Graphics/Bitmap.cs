// Stand-in for Android.Graphics.Bitmap / BitmapFactory (Mono.Android). There is no image codec:
// a bitmap keeps the bytes of the file it was decoded from (its size read from the PNG, JPEG, GIF
// or BMP header) and Compress writes those bytes back unchanged, whatever the format asked for. A
// bitmap made without a source (a video frame) is written as a plain grey PNG of its size.
using System;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;

namespace Android.Graphics
{
	public sealed class Bitmap : Java.Lang.Object
	{
		readonly byte[] _bytes;
		internal Bitmap(byte[] bytes, int width, int height) { _bytes = bytes; Width = width; Height = height; }

		public int Width { get; }
		public int Height { get; }

		public bool Compress(CompressFormat format, int quality, Stream stream)
		{
			var bytes = _bytes ?? BlankPng(Width, Height);
			stream.Write(bytes, 0, bytes.Length);
			return true;
		}

		/// <summary>The scaled bitmap has the new size; its bytes are the source's (no resampling here).</summary>
		public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) => new Bitmap(src._bytes, dstWidth, dstHeight);

		public sealed class CompressFormat : Java.Lang.Object
		{
			CompressFormat(string name) { Name = name; }
			internal string Name { get; }
			public static CompressFormat Jpeg { get; } = new CompressFormat("JPEG");
			public static CompressFormat Png { get; } = new CompressFormat("PNG");
		}

		/// <summary>A grey RGB PNG of the given size.</summary>
		static byte[] BlankPng(int width, int height)
		{
			width = Math.Max(1, width); height = Math.Max(1, height);
			var output = new MemoryStream();
			output.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
			var header = new byte[13];
			WriteInt(header, 0, width); WriteInt(header, 4, height); header[8] = 8; header[9] = 2;
			Chunk(output, "IHDR", header);
			var pixels = new MemoryStream();
			using (var z = new ZLibStream(pixels, CompressionLevel.Fastest, true))
			{
				var row = new byte[1 + width * 3];
				for (int i = 1; i < row.Length; i++) row[i] = 0xC0;
				for (int y = 0; y < height; y++) z.Write(row);
			}
			Chunk(output, "IDAT", pixels.ToArray());
			Chunk(output, "IEND", new byte[0]);
			return output.ToArray();
		}

		static void Chunk(Stream output, string type, byte[] data)
		{
			var buffer = new byte[12 + data.Length];
			WriteInt(buffer, 0, data.Length);
			for (int i = 0; i < 4; i++) buffer[4 + i] = (byte)type[i];
			Array.Copy(data, 0, buffer, 8, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= buffer[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			WriteInt(buffer, 8 + data.Length, (int)~crc);
			output.Write(buffer);
		}

		static void WriteInt(byte[] buffer, int offset, int value)
		{
			buffer[offset] = (byte)(value >> 24); buffer[offset + 1] = (byte)(value >> 16); buffer[offset + 2] = (byte)(value >> 8); buffer[offset + 3] = (byte)value;
		}
	}

	public static class BitmapFactory
	{
		public class Options : Java.Lang.Object
		{
			public bool InJustDecodeBounds { get; set; }
			/// <summary>As on Android, sizes are divided by it (a value below 1 counts as 1).</summary>
			public int InSampleSize { get; set; }
			public int OutWidth { get; set; }
			public int OutHeight { get; set; }
		}

		/// <summary>Null when the file is missing or not an image; with InJustDecodeBounds only the size is filled in.</summary>
		public static Bitmap DecodeFile(string pathName, Options opts) =>
			File.Exists(pathName) ? Decode(File.ReadAllBytes(pathName), opts) : Decode(null, opts);

		public static Bitmap DecodeStream(Stream @is)
		{
			var copy = new MemoryStream();
			@is.CopyTo(copy);
			return Decode(copy.ToArray(), null);
		}

		public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id) =>
			DecodeFile(Android.Content.Res.ResourceFiles.Find(id), null);

		public static Task<Bitmap> DecodeFileAsync(string pathName) => Task.Run(() => DecodeFile(pathName, null));

		static Bitmap Decode(byte[] bytes, Options opts)
		{
			if (opts != null) opts.OutWidth = opts.OutHeight = -1;
			if (bytes == null || !ReadSize(bytes, out int width, out int height)) return null;
			if (opts != null) { width /= Math.Max(1, opts.InSampleSize); height /= Math.Max(1, opts.InSampleSize); opts.OutWidth = width; opts.OutHeight = height; }
			return opts?.InJustDecodeBounds == true ? null : new Bitmap(bytes, width, height);
		}

		/// <summary>Reads the pixel size from a PNG, JPEG, GIF or BMP header.</summary>
		static bool ReadSize(byte[] b, out int width, out int height)
		{
			width = height = -1;
			int Be16(int i) => (b[i] << 8) | b[i + 1];
			int Le16(int i) => b[i] | (b[i + 1] << 8);
			if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
			{
				width = (Be16(16) << 16) | Be16(18); height = (Be16(20) << 16) | Be16(22);
			}
			else if (b.Length >= 10 && b[0] == 'G' && b[1] == 'I' && b[2] == 'F')
			{
				width = Le16(6); height = Le16(8);
			}
			else if (b.Length >= 26 && b[0] == 'B' && b[1] == 'M')
			{
				width = Le16(18) | (Le16(20) << 16); height = Math.Abs(Le16(22) | (Le16(24) << 16));
			}
			else if (b.Length >= 4 && b[0] == 0xFF && b[1] == 0xD8)
			{
				for (int i = 2; i + 9 < b.Length;)
				{
					if (b[i] != 0xFF) { i++; continue; }
					int marker = b[i + 1];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						height = Be16(i + 5); width = Be16(i + 7);
						break;
					}
					if (marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7) || marker == 0xFF) { i += marker == 0xFF ? 1 : 2; continue; }
					i += 2 + Be16(i + 2);
				}
			}
			return width > 0 && height > 0;
		}
	}
}
