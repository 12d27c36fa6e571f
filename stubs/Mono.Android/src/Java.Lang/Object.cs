// Stand-in for Java.Lang (Mono.Android): the managed peer base class and the few java.lang types
// the app calls. There is no Java VM: a "handle" is just a unique number given to each peer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using Android.Runtime;

namespace Java.Lang
{
	public class Object : IJavaObject, IDisposable
	{
		static long _lastHandle;
		Java.Interop.JniPeerMembers _members;

		public Object() { Handle = NewHandle(); }
		protected Object(IntPtr javaReference, JniHandleOwnership transfer) { Handle = javaReference; }

		public IntPtr Handle { get; private set; }
		public virtual Java.Interop.JniPeerMembers JniPeerMembers => _members ??= new Java.Interop.JniPeerMembers(GetType().FullName, GetType());

		internal static IntPtr NewHandle() => (IntPtr)Interlocked.Increment(ref _lastHandle);
		protected void SetHandle(IntPtr value, JniHandleOwnership transfer) => Handle = value;

		public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
		protected virtual void Dispose(bool disposing) { }
	}

	public interface ICharSequence : IJavaObject, IEnumerable<char> { }

	public interface IRunnable : IJavaObject { void Run(); }

	/// <summary>java.lang.String: a managed string seen as a CharSequence.</summary>
	public sealed class String : Object, ICharSequence
	{
		readonly string _value;
		public String(string value) { _value = value ?? ""; }
		/// <summary>Java regular expressions of the kind used here ("^prefix") read the same in .NET.</summary>
		public string ReplaceFirst(string regex, string replacement) => new Regex(regex).Replace(_value, replacement, 1);
		public override string ToString() => _value;
		public IEnumerator<char> GetEnumerator() => _value.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public sealed class Long : Object
	{
		readonly long _value;
		Long(long value) { _value = value; }
		/// <summary>Throws FormatException (Java: NumberFormatException) for text that is not a number.</summary>
		public static Long ValueOf(string s) => new Long(long.Parse(s, System.Globalization.CultureInfo.InvariantCulture));
		public static explicit operator long(Long value) => value._value;
		public override string ToString() => _value.ToString(System.Globalization.CultureInfo.InvariantCulture);
	}

	public static class JavaSystem
	{
		public static string Getenv(string name) => System.Environment.GetEnvironmentVariable(name);
		public static void Gc() => GC.Collect();
	}
}
