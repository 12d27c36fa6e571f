/*
 * Draws the document row as a horizontal strip of thumbnails above a right-aligned group of three
 * icon buttons. The strip's adapter holds no data of its own. Its item count, stable ids, item
 * binding and button actions come from delegates and handlers that the owning row sets on each
 * bind, and Count says how many items exist. Setting Count or reattaching the holder makes the
 * strip re-query everything through NotifyDataSetChanged. InitLayout builds the views,
 * InitConstraint positions them and InitEvent wires them.
 */
using Android.Framework.Core.UIKit;
using Android.Framework.Core.Extension;
using Android.Runtime;
using Android.Views.Animations;
using AndroidX.RecyclerView.Widget;
using TELNORO.Style.Android.UIKit;
using System;
using Android.Content;
using Android.Widget;
using TELNORO.Mobile.Inspection.Models;
using AndroidX.ConstraintLayout.Widget;
using Android.Views;
using InspectionAndroid.CustomLayout.CustomRecyclerViewHolder;
using TELNORO.Common.Utilities;

namespace InspectionAndroid.CustomLayout.ThemeInputCollection
{
    public class UIDocumentInputViewHolder : InputData.UIInputViewHolder
    {
        public static readonly int
            ImageFrameWidth = AndroidUtilities.ToDp(125),
            ImageFrameHeight = AndroidUtilities.ToDp(83);
        public static readonly int
            ImageSpacingX = AndroidUtilities.ToDp(14);

        private ConstraintLayout _ImageContainer;
        private UITextButton _CameraBtn, _MicBtn, _BrowseBtn;
        private RecyclerView
            _ImageRV;
        private UIRecyclerViewAdapter
            _ImageAdapter;

        private int _Count;

        /// <summary>
        /// Returns the thumbnail holder at that adapter position, or null when none is currently
        /// laid out there.
        /// </summary>
        public virtual RecyclerView.ViewHolder this[int index] => _ImageRV.FindViewHolderForAdapterPosition(index);

        public virtual int Count
        {
            get => _Count;
            set => SetCount(value);
        }

        public override bool Enabled
        {
            // Reads only the camera button, since the setter keeps all three buttons in the same
            // state.
            get => _CameraBtn.Enabled;
            set => _CameraBtn.Enabled = _MicBtn.Enabled = _BrowseBtn.Enabled = value;
        }

        public virtual UIRecyclerViewAdapterGetItemIdDelegate GetItemIdDelegate
        {
            get; set;
        }

        public virtual UIRecyclerViewAdapterOnBindViewHolderDelegate OnViewHolderBindingDelegate { get; set; }

        public virtual Action<int> CameraClickHandler
        {
            get;set;
        }

        public virtual EventHandler<View.TouchEventArgs> AudioTouchHandler
        {
            get;set;
        }

        public virtual Action<int> BrowseClickHandler
        {
            get;set;
        }

        public UIDocumentInputViewHolder(RecyclerView view) : base(view.Context)
        {
            // The strip shares the parent list's recycled view pool, so thumbnail holders can be
            // reused across document rows. _ImageRV must already exist from InitLayout when this
            // line runs.
            _ImageRV.SetRecycledViewPool(view.GetRecycledViewPool());
        }

        protected override void InitLayout(Context context, ConstraintLayout view)
        {
            _ImageRV = new RecyclerView(context);
            _ImageAdapter = new UIRecyclerViewAdapter();

            _ImageContainer = new ConstraintLayout(context);

            _CameraBtn = UIThemeButton.TransparentThemeSolidOvalIcon(context, "\uF030");
            _MicBtn = UIThemeButton.TransparentThemeSolidOvalIcon(context, "\uF130");
            _BrowseBtn = UIThemeButton.TransparentThemeSolidOvalIcon(context, "\uF0C6");

            view.SetWidthMatchParentHeightWrapContent();

            // Stable ids, taken from GetItemIdDelegate, let the strip keep views matched to items
            // across full data set changes.
            _ImageAdapter.HasStableIds = true;

            _ImageRV.SetPaddingBottom(ItemSpacingY);
            // The horizontal layout releases its children to the shared pool when the strip
            // detaches from the window.
            _ImageRV.SetLayoutManager(new LinearLayoutManager(context, LinearLayoutManager.Horizontal, false) { RecycleChildrenOnDetach = true });
            _ImageRV.SetItemAnimator(new DefaultItemAnimator());
            _ImageRV.AddItemDecoration(new TELNORO.Style.Android.UIKit.UIHorizontalSpacingItemDecorator(ImageSpacingX));
            _ImageRV.SetAdapter(_ImageAdapter);
            // Up to 20 off-screen thumbnails stay cached before they go to the pool.
            _ImageRV.SetItemViewCacheSize(20);
            // The strip takes no focus and does not split touches between its children.
            _ImageRV.Focusable = _ImageRV.FocusableInTouchMode = _ImageRV.MotionEventSplittingEnabled = false;
            _ImageRV.HasFixedSize = true;

            _ImageContainer.AddView(_CameraBtn, _MicBtn, _BrowseBtn);

            view.AddView(_ImageRV, _ImageContainer);
        }

        protected override void InitConstraint()
        {
            _ImageRV.Id = 101;
            _ImageContainer.Id = 102;

            _CameraBtn.Id = 103;
            _MicBtn.Id = 104;
            _BrowseBtn.Id = 105;

            // The strip sits at the top at full width, with the button group below it. The buttons
            // are chained right to left from the group's right edge: camera, then mic, then
            // browse, each ItemSpacingX apart.
            _ImageRV.SetHeightWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft(ItemView).TopToTop(ItemView).RightToRight(ItemView);
            _ImageContainer.SetHeightWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft(ItemView).TopToBottom(_ImageRV).RightToRight(ItemView);

            _CameraBtn.SetWrapContent<ConstraintLayout.LayoutParams>().TopToTop(_ImageContainer).RightToRight(_ImageContainer);

            _MicBtn.SetWrapContent<ConstraintLayout.LayoutParams>().TopToTop(_CameraBtn).RightToLeft(_CameraBtn);
            _MicBtn.SetMarginRight(ItemSpacingX);
            _BrowseBtn.SetWrapContent<ConstraintLayout.LayoutParams>().TopToTop(_CameraBtn).RightToLeft(_MicBtn);
            _BrowseBtn.SetMarginRight(ItemSpacingX);
        }

        protected override void InitEvent()
        {
            _CameraBtn.Click += (s, e) =>
            {
                // AdapterPosition is -1 while the holder is not bound to a position, so taps in
                // that state are ignored.
                if (AdapterPosition != -1)
                    CameraClickHandler?.Invoke(AdapterPosition);
            };

            // The mic uses Touch rather than Click, so the handler receives every press, move and
            // release of the touch.
            _MicBtn.Touch += (s, e) =>
            {
                if (AdapterPosition != -1)
                    AudioTouchHandler?.Invoke(s, e);
            };

            _BrowseBtn.Click += (s, e) =>
            {
                if (AdapterPosition != -1)
                    BrowseClickHandler?.Invoke(AdapterPosition);
            };

            // Count is read on each adapter query, so it must be set before the strip is notified.
            _ImageAdapter.ItemCountDelegate = () => Count;
            _ImageAdapter.GetItemIdDelegate = GetItemIdDelegate;
            // Every thumbnail shares one view type, so any pooled thumbnail holder fits any
            // position.
            _ImageAdapter.GetItemViewTypeDelegate = (p) => 41;
            _ImageAdapter.OnCreateViewHolderDelegate = ImageAdapter_OnCreateViewHolder;
            // The lambda reads OnViewHolderBindingDelegate at bind time, so the delegate set on a
            // later row bind is the one used.
            _ImageAdapter.OnViewHolderBinding += (v, p) => OnViewHolderBindingDelegate(v, p);
        }

        private RecyclerView.ViewHolder ImageAdapter_OnCreateViewHolder(ViewGroup view, int view_type)
        {
            var holder = new UIImageFrameViewHolder(ItemView.Context, ImageFrameWidth, ImageFrameHeight);
            holder.ItemView.SetPadding(UIImageFrameViewHolder.Padding);

            return holder;
        }

        private void SetCount(int value)
        {
            _Count = value;

            // With no items the strip is removed from the layout, and the button group then sits
            // at the top of the row.
            _ImageRV.Visibility = value == 0 ? ViewStates.Gone : ViewStates.Visible;
            _ImageAdapter.NotifyDataSetChanged();
        }

        public override void OnViewAttachedToWindow()
        {
            // Reattaching refreshes the strip, because the document list may have changed while
            // the holder was off screen.
            NotifyDataSetChanged();
        }

        public virtual void NotifyItemChanged(int position)
        {
            _ImageAdapter.NotifyItemChanged(position);
        }

        public virtual void NotifyDataSetChanged()
        {
            _ImageAdapter.NotifyDataSetChanged();
        }
    }
}
