/*
 * Subclass of the print framework's layout callback that re-exposes its three outcomes as .NET
 * events, so PdfConvertor can react with lambdas. The Register attribute binds this type to a Java
 * class name. The constructor creates the Java peer only when the base constructor left no handle.
 * Cancel and finish raise the event before calling base; failure calls base first.
 */
using Android.Print;

namespace Android.Framework.Core.Application {
	[Android.Runtime.Register("android/print/PrintDocumentAdapterLayoutResult")]
	public class PrintDocumentAdapterLayoutResult : PrintDocumentAdapter.LayoutResultCallback {
		//  constructors
		public unsafe PrintDocumentAdapterLayoutResult() : base(global::System.IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer) {
			// A handle already present means the peer was created from the Java side, so no second
			// instance is made.
			if (this.Handle != global::System.IntPtr.Zero) { return; }

			// Creates the Java object via its no-argument constructor and takes ownership of the
			// returned local reference.
			this.SetHandle(this.JniPeerMembers.InstanceMethods.StartCreateInstance("()V", this.GetType()).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			this.JniPeerMembers.InstanceMethods.FinishCreateInstance("()V", this);
		}

		//  events
		public event PrintDocumentAdapterLayoutResultCallbackOnLayoutCancelledDelegate LayoutCancelled;
		public event PrintDocumentAdapterLayoutResultCallbackOnLayoutFinishedDelegate LayoutFinished;
		public event PrintDocumentAdapterLayoutResultCallbackOnLayoutFailedDelegate LayoutFailed;

		//  methods
		public override void OnLayoutCancelled () {
			LayoutCancelled?.Invoke();
			base.OnLayoutCancelled();
		}

		public override void OnLayoutFinished (PrintDocumentInfo info, bool changed) {
			// changed is passed on as reported; PdfConvertor writes regardless of its value.
			LayoutFinished?.Invoke(info, changed);
			base.OnLayoutFinished(info, changed);
		}

		public override void OnLayoutFailed (Java.Lang.ICharSequence error) {
			base.OnLayoutFailed(error);
			LayoutFailed?.Invoke(error);
		}
	}

	public delegate void PrintDocumentAdapterLayoutResultCallbackOnLayoutCancelledDelegate();
	public delegate void PrintDocumentAdapterLayoutResultCallbackOnLayoutFinishedDelegate(PrintDocumentInfo info, bool changed);
	public delegate void PrintDocumentAdapterLayoutResultCallbackOnLayoutFailedDelegate(Java.Lang.ICharSequence error);
}
