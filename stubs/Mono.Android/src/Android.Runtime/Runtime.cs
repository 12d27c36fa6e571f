// Stand-in for Android.Runtime (Mono.Android): binding attributes and peer plumbing types.
using System;
using System.IO;

namespace Android.Runtime
{
	public interface IJavaObject : IDisposable
	{
		IntPtr Handle { get; }
	}

	public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Property | AttributeTargets.Field)]
	public sealed class GeneratedEnumAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute(string name) { Name = name; }
		public string Name { get; }
	}

	/// <summary>A java.io.InputStream over a .NET stream.</summary>
	public class InputStreamAdapter : Java.IO.InputStream
	{
		public InputStreamAdapter(Stream stream) : base(stream) { }
		public Stream BaseStream => Stream;
	}

	/// <summary>The generated Resource classes call this to fix up library ids; there is nothing to fix here.</summary>
	public static class ResourceIdManager
	{
		public static void UpdateIdValues() { }
	}
}
