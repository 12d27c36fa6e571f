namespace Android.Framework.Core.EventArgs {
	/// <summary>
	/// Receives the constraint and what the perform delegate returned for it.
	/// </summary>
	public delegate void FilterOnPublishResultDelegate(Java.Lang.ICharSequence constraint, object result);
}
