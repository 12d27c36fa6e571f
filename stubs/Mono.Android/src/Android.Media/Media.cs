// Stand-in for Android.Media (Mono.Android). There is no microphone: MediaRecorder writes an MP4
// (M4A) file holding no sound whose length is the time between Start and Stop. MediaMetadataRetriever
// reads the length, and a video's width and height, from an MP4 file's movie and track headers;
// a video frame is a blank bitmap of the video's size.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Android.Media
{
	public enum AudioSource { Default = 0, Mic = 1 }
	public enum OutputFormat { Default = 0, ThreeGpp = 1, Mpeg4 = 2 }
	public enum AudioEncoder { Default = 0, AmrNb = 1, Aac = 3 }
	public enum MetadataKey { Duration = 9, VideoWidth = 18, VideoHeight = 19 }

	public class MediaRecorder : Java.Lang.Object
	{
		string _path;
		DateTime _started;
		bool _prepared, _recording;

		/// <summary>
		/// These setters ignore their arguments here, and Start and Stop always write the same
		/// silent M4A layout. Android records from the chosen source, format and encoder.
		/// </summary>
		public virtual void SetAudioSource(AudioSource audioSource) { }
		public virtual void SetOutputFormat(OutputFormat outputFormat) { }
		public virtual void SetAudioEncoder(AudioEncoder audioEncoder) { }
		public virtual void SetAudioEncodingBitRate(int bitRate) { }
		public virtual void SetAudioSamplingRate(int samplingRate) { }
		public virtual void SetOutputFile(string path) => _path = path;
		public virtual void SetOnErrorListener(IOnErrorListener l) { }
		public virtual void SetOnInfoListener(IOnInfoListener listener) { }
		public virtual void SetPreviewDisplay(Android.Views.Surface sv) { }

		public virtual void Prepare()
		{
			if (_path == null) throw new InvalidOperationException("No output file specified");
			_prepared = true;
		}

		/// <summary>Creates the output file at once, as the device does.</summary>
		public virtual void Start()
		{
			if (!_prepared) throw new InvalidOperationException("start called in an invalid state");
			Mp4.Write(_path, 0);
			_started = DateTime.Now;
			_recording = true;
		}

		/// <summary>
		/// Android throws when no data arrived before stop. Here a Stop right after Start succeeds,
		/// with a length near zero.
		/// </summary>
		public virtual void Stop()
		{
			if (!_recording) throw new InvalidOperationException("stop called in an invalid state");
			_recording = false;
			Mp4.Write(_path, (long)(DateTime.Now - _started).TotalMilliseconds);
		}

		/// <summary>
		/// Android forbids reuse after release. Here only the flags clear and the path is kept, so
		/// Prepare can run again.
		/// </summary>
		public virtual void Release() { _recording = _prepared = false; }

		public interface IOnErrorListener : Android.Runtime.IJavaObject { void OnError(MediaRecorder mr, int what, int extra); }
		public interface IOnInfoListener : Android.Runtime.IJavaObject { void OnInfo(MediaRecorder mr, int what, int extra); }
	}

	public class MediaMetadataRetriever : Java.Lang.Object
	{
		string _path;

		public virtual void SetDataSource(string path)
		{
			if (path != null && path.StartsWith("file://")) path = Android.Net.Uri.Parse(path).Path;
			if (!File.Exists(path)) throw new ArgumentException("setDataSource failed: " + path);
			_path = path;
		}

		/// <summary>The value as text (milliseconds, pixels), or null when the file does not have it.</summary>
		public virtual string ExtractMetadata(MetadataKey keyCode)
		{
			var info = Mp4.Read(_path);
			return keyCode switch
			{
				MetadataKey.Duration => info.DurationMs?.ToString(),
				MetadataKey.VideoWidth => info.Width?.ToString(),
				MetadataKey.VideoHeight => info.Height?.ToString(),
				_ => null,
			};
		}

		/// <summary>
		/// The time is ignored and nothing is decoded. The result is a blank bitmap of the video's
		/// size, or null when no track gives a size.
		/// </summary>
		public virtual Android.Graphics.Bitmap GetFrameAtTime(long timeUs)
		{
			var info = Mp4.Read(_path);
			return info.Width.HasValue ? new Android.Graphics.Bitmap(null, info.Width.Value, info.Height.Value) : null;
		}

		public void Release() { }
	}

	/// <summary>The few boxes of an MP4 file that carry the length and the picture size.</summary>
	internal static class Mp4
	{
		internal static void Write(string path, long durationMs)
		{
			var moov = Box("moov", Box("mvhd", Concat(new byte[4], Int(0), Int(0), Int(1000), Int((int)durationMs),
				Int(0x00010000), new byte[] { 1, 0 }, new byte[10], Int(0x00010000), new byte[12], Int(0x00010000), new byte[12], Int(0x40000000), new byte[24], Int(2))));
			File.WriteAllBytes(path, Concat(Box("ftyp", Concat(Encoding.ASCII.GetBytes("M4A "), Int(0), Encoding.ASCII.GetBytes("M4A mp42isom"))), moov));
		}

		internal static (long? DurationMs, int? Width, int? Height) Read(string path)
		{
			long? duration = null; int? width = null, height = null;
			byte[] b = File.ReadAllBytes(path);
			void Walk(int start, int end)
			{
				for (int i = start; i + 8 <= end;)
				{
					long size = ReadInt(b, i); string type = Encoding.ASCII.GetString(b, i + 4, 4); int header = 8;
					if (size == 1 && i + 16 <= end) { size = ((long)ReadInt(b, i + 8) << 32) | (uint)ReadInt(b, i + 12); header = 16; }
					if (size == 0) size = end - i;
					if (size < header || i + size > end) return;
					int body = i + header;
					if (type == "moov" || type == "trak") Walk(body, (int)(i + size));
					else if (type == "mvhd")
					{
						bool v1 = b[body] == 1;
						long scale = (uint)ReadInt(b, body + (v1 ? 20 : 12));
						long units = v1 ? ((long)ReadInt(b, body + 24) << 32) | (uint)ReadInt(b, body + 28) : (uint)ReadInt(b, body + 16);
						if (scale > 0) duration = units * 1000 / scale;
					}
					else if (type == "tkhd")
					{
						int at = body + (b[body] == 1 ? 88 : 76);
						int w = ReadInt(b, at) >> 16, h = ReadInt(b, at + 4) >> 16;
						if (w > 0 && h > 0 && width == null) { width = w; height = h; }
					}
					i += (int)size;
				}
			}
			Walk(0, b.Length);
			return (duration, width, height);
		}

		static int ReadInt(byte[] b, int i) => i + 4 <= b.Length ? b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3] : 0;
		static byte[] Int(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
		static byte[] Box(string type, byte[] body) => Concat(Int(body.Length + 8), Encoding.ASCII.GetBytes(type), body);
		static byte[] Concat(params byte[][] parts)
		{
			var all = new List<byte>();
			foreach (var p in parts) all.AddRange(p);
			return all.ToArray();
		}
	}
}
