/*
 * Form row with a horizontal strip of image thumbnails above a right-aligned row of three icon
 * buttons. The inner RecyclerView's adapter reads its item count from Count and its IDs from
 * GetItemIdDelegate. It builds fixed-size UIImageFormViewHolder frames and forwards each bind to
 * OnViewHolderBindingDelegate. Button events reach the handler properties only while this holder
 * has an adapter position. The constructor uses _ImageRV, which only InitLayout creates, so
 * InitLayout must have run during the base constructor.
 */
using Android.Content;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using Android.Views;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using TELNORO.Style.Android.UIKit;
using System;

namespace TELNORO.Style.Android.Form.Style
{
    public class UIDocumentViewHolder : FMData.UIFormDataViewHolder
    {

        private ConstraintLayout _ImageContainer;
        private UITextButton _CameraBtn;
        private UITextButton _MicBtn;
        private UITextButton _BrowseBtn;
        private RecyclerView _ImageRV;
        private UIRecyclerViewAdapter _ImageAdapter;

        /// <summary>
        /// Thumbnail count that the inner adapter reports; it is changed only through SetCount.
        /// </summary>
        private int _Count;

        /// <summary>
        /// Values are converted with ToDp. Each thumbnail frame is 125 by 83, thumbnails are spaced
        /// 7 apart, and there is 30 below the strip and 10 between buttons.
        /// </summary>
        public static readonly int ImageFrameWidth = AndroidUtilities.ToDp(125);
        public static readonly int ImageFrameHeight = AndroidUtilities.ToDp(83);
        public static readonly int ImageSpacingX = AndroidUtilities.ToDp(7);
        public static readonly int ItemSpacingY = AndroidUtilities.ToDp(30);
        public static readonly int ItemSpacingX = AndroidUtilities.ToDp(10);


        /// <summary>
        /// Returns the thumbnail holder at that adapter position, or null when that position is not
        /// currently laid out.
        /// </summary>
        public virtual RecyclerView.ViewHolder this[int index] => _ImageRV.FindViewHolderForAdapterPosition(index);

        public virtual int Count { get => _Count; set => SetCount(value); }

        /// <summary>
        /// The getter reads only the camera button; the setter applies the same value to all three
        /// buttons.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                return _CameraBtn.Enabled;
            }
            set
            {
                _MicBtn.Enabled = _BrowseBtn.Enabled = _CameraBtn.Enabled = value;
            }
        }

        private UIRecyclerViewAdapterGetItemIdDelegate _GetItemIdDelegate;
        public virtual UIRecyclerViewAdapterGetItemIdDelegate GetItemIdDelegate { get => _GetItemIdDelegate; set { _GetItemIdDelegate = value; _ImageAdapter.GetItemIdDelegate = value; } }
        public virtual UIRecyclerViewAdapterOnBindViewHolderDelegate OnViewHolderBindingDelegate { get; set; }

        public virtual Action<int> CameraClickHandler { get; set; }
        public virtual EventHandler<View.TouchEventArgs> AudioTouchHandler { get; set; }
        public virtual Action<int> BrowseClickHandler { get; set; }



        /// <summary>
        /// Shares the outer list's recycled view pool, so thumbnail views can be reused across
        /// rows.
        /// </summary>
        public UIDocumentViewHolder(RecyclerView view) : base(view.Context)
        {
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

            // Set before SetAdapter because RecyclerView rejects changing stable IDs once the
            // adapter has observers. IDs then come from GetItemIdDelegate.
            _ImageAdapter.HasStableIds = true;
            _ImageRV.SetPaddingBottom(ItemSpacingY);
            // RecycleChildrenOnDetach returns thumbnails to the shared pool when the strip
            // detaches.
            _ImageRV.SetLayoutManager(new LinearLayoutManager(context, LinearLayoutManager.Horizontal, false) { RecycleChildrenOnDetach = true });
            _ImageRV.SetItemAnimator(new DefaultItemAnimator());
            _ImageRV.AddItemDecoration(new UIHorizontalSpacingItemDecorator(ImageSpacingX));
            _ImageRV.SetAdapter(_ImageAdapter);
            // Keeps up to 20 off-screen thumbnail views before sending them to the pool.
            _ImageRV.SetItemViewCacheSize(20);
            _ImageRV.FocusableInTouchMode = _ImageRV.Focusable = _ImageRV.MotionEventSplittingEnabled = false;
            _ImageRV.HasFixedSize = true;

            _ImageContainer.AddView(_CameraBtn, _MicBtn, _BrowseBtn);
            view.AddView(_ImageRV, _ImageContainer);
        }

        protected override void InitConstraint()
        {
            // ConstraintLayout relations refer to views by ID, so each child needs a distinct ID
            // within the row.
            _ImageRV.Id = 101;
            _ImageContainer.Id = 102;
            _CameraBtn.Id = 103;
            _MicBtn.Id = 104;
            _BrowseBtn.Id = 105;

            // Zero width stretches the strip between the row's edges, and the button container
            // sits directly below it.
            _ImageRV.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0).LeftToLeft(ItemView).TopToTop(ItemView).RightToRight(ItemView);
            _ImageContainer.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0).LeftToLeft(ItemView).TopToBottom(_ImageRV).RightToRight(ItemView);

            // The camera button sits at the far right, the microphone button to its left, and the
            // browse button left of that. Each gap is ItemSpacingX, and all three align to the
            // camera button's top.
            _CameraBtn.SetWrapContent<ConstraintLayout.LayoutParams>().RightToRight(_ImageContainer).TopToTop(_ImageContainer);
            _MicBtn.SetWrapContent<ConstraintLayout.LayoutParams>().RightToLeft(_CameraBtn).TopToTop(_CameraBtn).SetMarginRight(ItemSpacingX);
            _BrowseBtn.SetWrapContent<ConstraintLayout.LayoutParams>().RightToLeft(_MicBtn).TopToTop(_CameraBtn).SetMarginRight(ItemSpacingX);
        }

        protected override void InitEvent()
        {
            _CameraBtn.Click += (s, e) =>
            {
                // AdapterPosition is -1 while the holder is unbound or being removed, and input is
                // ignored then. Camera and browse pass the position, while the microphone handler
                // receives the sender and touch arguments.
                if (AdapterPosition != -1) { CameraClickHandler?.Invoke(AdapterPosition); }
            };

            _MicBtn.Touch += (s, e) =>
            {
                if (AdapterPosition != -1) { AudioTouchHandler?.Invoke(s, e); }
            };

            _BrowseBtn.Click += (s, e) =>
            {
                if (AdapterPosition != -1) { BrowseClickHandler?.Invoke(AdapterPosition); }
            };

            // Count is read at each adapter query, so changes must be followed by a notify call,
            // which SetCount does.
            _ImageAdapter.ItemCountDelegate = () => Count;
            // This copies the delegate that exists when events are wired; assigning
            // GetItemIdDelegate later reaches the adapter through the property setter.
            _ImageAdapter.GetItemIdDelegate = GetItemIdDelegate;
            // Every thumbnail uses the same view type, so any pooled thumbnail can be reused.
            _ImageAdapter.GetItemViewTypeDelegate = (p) => 41;
            _ImageAdapter.OnCreateViewHolderDelegate = ImageAdapter_OnCreateViewHolder;
            // The lambda reads the property when it is called, so reassigning
            // OnViewHolderBindingDelegate needs no rewiring.
            _ImageAdapter.OnViewHolderBinding += (v, p) => OnViewHolderBindingDelegate(v, p);
        }

        /// <summary>
        /// Ignores the parent and view_type; every frame gets the same size and padding.
        /// </summary>
        private RecyclerView.ViewHolder ImageAdapter_OnCreateViewHolder(ViewGroup view, int view_type)
        {
            var holder = new UIImageFormViewHolder(ItemView.Context, ImageFrameWidth, ImageFrameHeight);
            holder.ItemView.SetPadding(UIImageFormViewHolder.Padding);
            return holder;
        }

        /// <summary>
        /// For example, a count of 0 collapses the strip to Gone, while a count of 3 shows it and
        /// rebinds all items.
        /// </summary>
        private void SetCount(int value)
        {
            _Count = value;
            _ImageRV.Visibility = value == 0 ? ViewStates.Gone : ViewStates.Visible;
            _ImageAdapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Refreshes on attach, so changes made while the row was off-screen appear.
        /// </summary>
        public override void OnViewAttachedToWindow()
        {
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
