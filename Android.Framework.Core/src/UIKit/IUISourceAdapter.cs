/*
 * Change notifications for an indexed item list: single positions, ranges given as start and
 * count, moves, and a full reset. The optional payload travels with changed items.
 */
namespace Android.Framework.Core.UIKit {
	public interface IUISourceAdapter {
		void NotifyDataSetChanged();
		void NotifyItemChanged(int position);
		void NotifyItemChanged(int position, Java.Lang.Object payload);
		void NotifyItemInserted(int position);
		void NotifyItemMoved(int from_position, int to_position);
		void NotifyItemRangeChanged(int position_start, int count);
		void NotifyItemRangeChanged(int position_start, int count, Java.Lang.Object payload);
		void NotifyItemRangeInserted(int position_start, int count);
		void NotifyItemRangeRemoved(int position_start, int count);
		void NotifyItemRemoved(int position);
	}
}
