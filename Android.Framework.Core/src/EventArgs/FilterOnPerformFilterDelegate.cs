namespace Android.Framework.Core.EventArgs {
	/// <summary>
	/// Filters for the constraint; the result is handed to the publish delegate.
	/// </summary>
	public delegate object FilterOnPerformFilterDelegate(Java.Lang.ICharSequence constraint);
}
