/*
 * The same change notifications as the untyped adapter interface, but each takes a TIdentifier
 * first to say which source the change is for. Positions are item indexes, and range methods take
 * a start index and a count.
 */
namespace Android.Framework.Core.UIKit {
	public interface IUISourceAdapter<TIdentifier> {
		void NotifyDataSetChanged(TIdentifier identifier);
		void NotifyItemChanged(TIdentifier identifier, int position);
		/// <summary>
		/// The payload is passed along with the position.
		/// </summary>
		void NotifyItemChanged(TIdentifier identifier, int position, Java.Lang.Object payload);
		void NotifyItemInserted(TIdentifier identifier, int position);
		/// <summary>
		/// Takes the old index, then the new one.
		/// </summary>
		void NotifyItemMoved(TIdentifier identifier, int from_position, int to_position);
		void NotifyItemRangeChanged(TIdentifier identifier, int position_start, int count);
		void NotifyItemRangeChanged(TIdentifier identifier, int position_start, int count, Java.Lang.Object payload);
		void NotifyItemRangeInserted(TIdentifier identifier, int position_start, int count);
		void NotifyItemRangeRemoved(TIdentifier identifier, int position_start, int count);
		void NotifyItemRemoved(TIdentifier identifier, int position);
	}
}
