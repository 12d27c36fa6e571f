/*
 * Subclass of the print framework's write callback that forwards cancel, finish and failure to
 * .NET events, and is used by PdfConvertor to learn when the PDF is written. It registers its own
 * Java class name, and builds a Java peer only if the base constructor left none. Every override
 * calls base before raising its event.
 */
using Android.Print;

namespace Android.Framework.Core.Application {
	[Android.Runtime.Register("android/print/PrintDocumentAdapterWriteResult")]
	public class PrintDocumentAdapterWriteResult : PrintDocumentAdapter.WriteResultCallback {
		public unsafe PrintDocumentAdapterWriteResult() : base(global::System.IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer) {
			// Skips creation when a Java-side peer already supplied the handle.
			if (this.Handle != global::System.IntPtr.Zero) { return; }

			// Creates the Java object through the no-argument constructor and adopts its local
			// reference.
			this.SetHandle(this.JniPeerMembers.InstanceMethods.StartCreateInstance("()V", this.GetType()).Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			this.JniPeerMembers.InstanceMethods.FinishCreateInstance("()V", this);
		}

		public event PrintDocumentAdapterWriteResultCallbackOnWriteCancelledDelegate WriteCancelled;
		public event PrintDocumentAdapterWriteResultCallbackOnWriteFinishedDelegate WriteFinished;
		public event PrintDocumentAdapterWriteResultCallbackOnWriteFailedDelegate WriteFailed;

		public override void OnWriteCancelled () {
			base.OnWriteCancelled();
			WriteCancelled?.Invoke();
		}

		/// <summary>
		/// pages lists the page ranges actually written.
		/// </summary>
		public override void OnWriteFinished (PageRange[] pages) {
			base.OnWriteFinished(pages);
			WriteFinished?.Invoke(pages);
		}

		public override void OnWriteFailed (Java.Lang.ICharSequence error) {
			base.OnWriteFailed(error);
			WriteFailed?.Invoke(error);
		}
	}

	public delegate void PrintDocumentAdapterWriteResultCallbackOnWriteCancelledDelegate();
	public delegate void PrintDocumentAdapterWriteResultCallbackOnWriteFinishedDelegate(PageRange[] pages);
	public delegate void PrintDocumentAdapterWriteResultCallbackOnWriteFailedDelegate(Java.Lang.ICharSequence error);
}
