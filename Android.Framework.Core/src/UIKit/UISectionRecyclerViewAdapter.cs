/*
 * Flattens a sectioned data source into one RecyclerView list. NotifyDataSetChanged asks the
 * delegates for the section count, headers and item counts, then rebuilds a list of (section,
 * position) pairs in which position -1 marks a section header. ItemCount, ids, view types and
 * binding all index into that list. A NotifyDataSetChanged overload must run after the data
 * changes, because the list is only rebuilt there. The per-section overload patches one section's
 * slice in place and raises the matching range notifications.
 */
using System.Collections.Generic;
using System.Linq;
using AndroidX.RecyclerView.Widget;

namespace Android.Framework.Core.UIKit
{
    public class UISectionRecyclerViewAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Entry in the flat list. Position is the item index within Section, or -1 for the section
        /// header.
        /// </summary>
        public class PositionPath
        {
            public int Section { get; }

            public int Position { get; }

            public PositionPath(int section, int position)
            {
                Section = section;
                Position = position;
            }
        }

        public event UISectionRecyclerViewAdapterOnBindSectionViewHolderDelegate OnSectionViewHolderBinding;
        public event UISectionRecyclerViewAdapterOnBindViewHolderDelegate OnViewHolderBinding;

        public UISectionRecyclerViewAdapterGetSectionCountDelegate GetSectionCountDelegate { get; set; }
        public UISectionRecyclerViewAdapterGetItemCountDelegate GetItemCountDelegate { get; set; }

        public UISectionRecyclerViewAdapterHasHeaderDelegate HasHeaderDelegate { get; set; }

        public UISectionRecyclerViewAdapterGetSectionIdDelegate GetSectionIdDelegate { get; set; }
        public UISectionRecyclerViewAdapterGetItemIdDelegate GetItemIdDelegate { get; set; }

        public UISectionRecyclerViewAdapterGetSectionViewTypeDelegate GetSectionViewTypeDelegate { get; set; }
        public UISectionRecyclerViewAdapterGetItemViewTypeDelegate GetItemViewTypeDelegate { get; set; }

        public UIRecyclerViewAdapterOnCreateViewHolderDelegate OnCreateViewHolderDelegate { get; set; }

        /// <summary>
        /// Filled only by the NotifyDataSetChanged overloads, so ItemCount stays zero until the
        /// first rebuild.
        /// </summary>
        private List<PositionPath> _List = new List<PositionPath>();
        public sealed override int ItemCount => _List.Count;

        public virtual int GetSectionCount()
        {
            return GetSectionCountDelegate?.Invoke() ?? 0;
        }

        public virtual int GetItemCount(int section)
        {
            return GetItemCountDelegate?.Invoke(section) ?? 0;
        }

        public virtual bool HasHeader(int section)
        {
            return HasHeaderDelegate?.Invoke(section) ?? false;
        }

        public sealed override long GetItemId(int position)
        {
            var p = _List[position];

            // A header (Position -1) takes its id from the section delegate and an item takes its
            // id from the item delegate. A missing delegate gives 0.
            return (p.Position == -1) ? (GetSectionIdDelegate?.Invoke(p.Section) ?? 0) : (GetItemIdDelegate?.Invoke(p.Section, p.Position) ?? 0);
        }

        public sealed override int GetItemViewType(int position)
        {
            var p = _List[position];

            return (p.Position == -1) ? (GetSectionViewTypeDelegate?.Invoke(p.Section) ?? 0) : (GetItemViewTypeDelegate?.Invoke(p.Section, p.Position) ?? 0);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(Android.Views.ViewGroup view, int view_type)
        {
            return OnCreateViewHolderDelegate?.Invoke(view, view_type);
        }

        public sealed override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var p = _List[position];

            if (p.Position == -1)
            {
                OnSectionViewHolderBinding?.Invoke(holder, p.Section);
            }
            else
            {
                OnViewHolderBinding?.Invoke(holder, p.Section, p.Position);
            }
        }

        public override void OnViewAttachedToWindow(Java.Lang.Object holder)
        {
            (holder as UIRecyclerViewHolder)?.OnViewAttachedToWindow();
        }

        public override void OnViewDetachedFromWindow(Java.Lang.Object holder)
        {
            (holder as UIRecyclerViewHolder)?.OnViewDetachedFromWindow();
        }

        public override void OnViewRecycled(Java.Lang.Object holder)
        {
            (holder as UIRecyclerViewHolder)?.OnViewRecycled();
        }

        public int FindPosition(int section, int position)
        {
            // Returns -1 when the pair is not in the flat list. Pass -1 as position to find a
            // section header.
            return _List.FindIndex(x => x.Section == section && x.Position == position);
        }

        public void NotifyItemChanged(int section, int position)
        {
            NotifyItemChanged(FindPosition(section, position));
        }

        public void NotifyDataSetChanged()
        {
            _List.Clear();

            // The count delegates are called again on each loop pass. Example: section 0 has a
            // header and 2 items, and section 1 has no header and 1 item. The result is (0,-1),
            // (0,0), (0,1), (1,0).
            for (var i = 0; i < GetSectionCount(); i++)
            {
                if (HasHeader(i))
                {
                    _List.Add(new PositionPath(i, -1));
                }

                for (var j = 0; j < GetItemCount(i); j++)
                {
                    _List.Add(new PositionPath(i, j));
                }
            }

            base.NotifyDataSetChanged();
        }

        public void NotifyDataSetChanged(int section)
        {
            // index and inx2 bound the section's existing slice, header included. count is the new
            // item count from the delegate.
            var index = _List.FindIndex(x => x.Section == section);
            var inx2 = _List.FindLastIndex(x => x.Section == section);
            var count = GetItemCount(section);
            
            // 既有セクション
            if (index != -1)
            {
                var ignore = _List[index].Position == -1;
                // The current item count leaves out the header. Example: a slice from 3 to 6 with
                // a header at 3 gives 6+1-3-1 = 3 items.
                var current_count = ((index == -1) ? 0 : (inx2 + 1 - index - (ignore ? 1 : 0)));
                var difference = count - current_count;

                if (difference > 0)
                {
                    // New items go right after the slice, with positions continuing from
                    // current_count. Example: growing from 3 items to 5 inserts positions 3 and 4
                    // at inx2+1.
                    _List.InsertRange(inx2 + 1, Enumerable.Range(0, difference).Select(x => new PositionPath(section, current_count + x)));

                    NotifyItemRangeChanged(index + (ignore ? 1 : 0), current_count);

                    NotifyItemRangeInserted(inx2 + 1, difference);
                }
                else if (difference < 0)
                {
                    // Start of the tail to drop. Example: with inx2 = 6 and difference -2, the
                    // entries at 5 and 6 are removed, which leaves the first count items.
                    var inx3 = inx2 - -difference + 1;

                    _List.RemoveRange(inx3, -difference);

                    NotifyItemRangeChanged(index + (ignore ? 1 : 0), count);

                    NotifyItemRangeRemoved(inx3, -difference);
                }
                else
                {
                    NotifyItemRangeChanged(index + (ignore ? 1 : 0), current_count);
                }
            }
            // 新規セクション
            else            
            {
                // A section not yet listed goes before the first higher-numbered section, or at
                // the end. Only item entries are inserted here, because HasHeader is not
                // consulted. A count of 0 inserts nothing.
                var index2 = _List.FindIndex(x => x.Section > section);

                if (index2 == -1)
                {
                    index2 = _List.Count;
                }

                _List.InsertRange(index2, Enumerable.Range(0, count).Select(x => new PositionPath(section, x)));

                NotifyItemRangeInserted(index2, count);
            }
        }
    }
}
