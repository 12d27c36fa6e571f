// Stand-in for Android.Content.Res (Mono.Android): resources, configuration and color state lists.
// A resource id is matched to its name through the app's generated Resource classes (e.g.
// Resource.Drawable.load_icon), and its file is looked up under the resource folder: the
// ANDROID_RES_DIR environment variable, else "Resources" next to the running program (e.g.
// Resources/drawable/load_icon.gif, Resources/values/strings.xml).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Content.Res
{
	public class ColorStateList : Java.Lang.Object
	{
		public ColorStateList(int[][] states, int[] colors) { States = states; Colors = colors; }
		internal int[][] States { get; }
		internal int[] Colors { get; }
		/// <summary>The color for no particular state: the entry with an empty state set, else the first.</summary>
		public int DefaultColor => Colors.Length == 0 ? 0 : Colors[Math.Max(0, Array.FindIndex(States, s => s.Length == 0))];
		public static ColorStateList ValueOf(Color color) => new ColorStateList(new[] { new int[0] }, new int[] { color });
	}

	public enum Orientation { Undefined = 0, Portrait = 1, Landscape = 2 }

	public class Configuration : Java.Lang.Object
	{
		public int ScreenWidthDp { get; set; }
		public int ScreenHeightDp { get; set; }
		public Orientation Orientation { get; set; }
	}

	public class Resources : Java.Lang.Object
	{
		internal static Resources Instance { get; } = new Resources();
		Resources() { AppTheme = new Theme(); }

		internal Theme AppTheme { get; }
		public virtual DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();
		public virtual Configuration Configuration => new Configuration
		{
			ScreenWidthDp = (int)(DisplayMetrics.WidthPixels / DisplayMetrics.Density),
			ScreenHeightDp = (int)(DisplayMetrics.HeightPixels / DisplayMetrics.Density),
			Orientation = DisplayMetrics.WidthPixels > DisplayMetrics.HeightPixels ? Orientation.Landscape : Orientation.Portrait,
		};

		public virtual Stream OpenRawResource(int id) => File.OpenRead(ResourceFiles.Find(id));

		public virtual Drawable GetDrawable(int id, Theme theme) => new BitmapDrawable(BitmapFactory.DecodeFile(ResourceFiles.Find(id), null));

		/// <summary>A &lt;dimen&gt; of the values files, in pixels.</summary>
		public virtual float GetDimension(int id)
		{
			string text = ResourceFiles.Value("dimen", ResourceFiles.Name(id).name) ?? throw new NotFoundException(id);
			string unit = new string(text.SkipWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
			float value = float.Parse(text.Substring(0, text.Length - unit.Length), System.Globalization.CultureInfo.InvariantCulture);
			var units = new Dictionary<string, ComplexUnitType> { ["px"] = ComplexUnitType.Px, ["dp"] = ComplexUnitType.Dip, ["dip"] = ComplexUnitType.Dip, ["sp"] = ComplexUnitType.Sp, ["pt"] = ComplexUnitType.Pt, ["in"] = ComplexUnitType.In, ["mm"] = ComplexUnitType.Mm };
			return TypedValue.ApplyDimension(units[unit], value, DisplayMetrics);
		}

		/// <summary>The app theme. No theme attributes are known here, so nothing resolves.</summary>
		public class Theme : Java.Lang.Object
		{
			internal Theme() { }
			public bool ResolveAttribute(int resid, TypedValue outValue, bool resolveRefs) => false;
		}

		public class NotFoundException : Exception
		{
			public NotFoundException(int id) : base($"Resource ID #0x{id:x}" + (ResourceFiles.Name(id).name is string n ? $" ({n})" : "")) { }
			public NotFoundException(string message) : base(message) { }
		}
	}

	/// <summary>Resource ids, names and files (see the top of this file).</summary>
	internal static class ResourceFiles
	{
		internal static IEnumerable<string> Folders()
		{
			string env = System.Environment.GetEnvironmentVariable("ANDROID_RES_DIR");
			if (!string.IsNullOrEmpty(env)) return env.Split(System.IO.Path.PathSeparator);
			return new[] { System.IO.Path.Combine(AppContext.BaseDirectory, "Resources") };
		}

		/// <summary>The kind (drawable, raw, font, ...) and name of an id in the loaded Resource classes.</summary>
		internal static (string kind, string name) Name(int id)
		{
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = assembly.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
				foreach (var type in types.Where(t => t.DeclaringType?.Name == "Resource" && t.DeclaringType.DeclaringType == null))
					foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
						if ((int)field.GetValue(null) == id) return (type.Name.ToLowerInvariant(), field.Name);
			}
			return (null, null);
		}

		/// <summary>The file of a resource, e.g. drawable/load_icon.gif; throws NotFoundException when there is none.</summary>
		internal static string Find(int id)
		{
			var (kind, name) = Name(id);
			if (name != null)
				foreach (var folder in Folders().Where(Directory.Exists))
					foreach (var sub in Directory.GetDirectories(folder).Where(d => System.IO.Path.GetFileName(d).Split('-')[0] == kind))
					{
						var file = Directory.GetFiles(sub).FirstOrDefault(f => System.IO.Path.GetFileNameWithoutExtension(f) == name);
						if (file != null) return file;
					}
			throw new Resources.NotFoundException(id);
		}

		/// <summary>A value (string, dimen, ...) of the values/*.xml files, or null.</summary>
		internal static string Value(string element, string name)
		{
			if (name == null) return null;
			foreach (var folder in Folders().Select(f => System.IO.Path.Combine(f, "values")).Where(Directory.Exists))
				foreach (var file in Directory.GetFiles(folder, "*.xml"))
				{
					var e = XDocument.Load(file).Root?.Elements(element).FirstOrDefault(x => (string)x.Attribute("name") == name);
					if (e != null) return e.Value;
				}
			return null;
		}

		/// <summary>"@string/app_name" read from the values files; other text is returned as it is.</summary>
		internal static string Text(string reference)
		{
			if (reference == null || !reference.StartsWith("@string/")) return reference;
			try { return Value("string", reference.Substring(8)) ?? reference; } catch (Exception) { return reference; }
		}
	}
}
