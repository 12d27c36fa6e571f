// Stand-in for Java.Interop peer plumbing: what a hand-written peer constructor calls to create its
// Java instance. With no Java VM the "instance" is a fresh handle number.
using System;
using Android.Runtime;

namespace Java.Interop
{
	public readonly struct JniObjectReference
	{
		public JniObjectReference(IntPtr handle) { Handle = handle; }
		public IntPtr Handle { get; }
	}

	public sealed class JniPeerMembers
	{
		public JniPeerMembers(string jniPeerTypeName, Type managedPeerType) { JniPeerTypeName = jniPeerTypeName; InstanceMethods = new JniInstanceMethods(); }
		public string JniPeerTypeName { get; }
		public JniInstanceMethods InstanceMethods { get; }

		public sealed class JniInstanceMethods
		{
			public JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType) => new JniObjectReference(Java.Lang.Object.NewHandle());
			public void FinishCreateInstance(string constructorSignature, IJavaObject self) { }
		}
	}
}
