/*
 * Shows a full-screen, swipe-paged preview of the controller's DocumentList, with a thumbnail
 * strip and share, edit and remove buttons below it. The slider uses a horizontal
 * LinearLayoutManager with a PagerSnapHelper, and the snapped item is the current position. Each
 * scroll of the slider re-reads that position into _Position, updates the thumbnail highlight,
 * sets the button states and starts playback of a media item. Both adapters size and bind from
 * DocumentList and use its HASH_CODE as the stable item ID. The controller calls MediaLoaded once
 * the list is ready, and calls NotifyItemChanged or NotifyItemRemoved to refresh both lists
 * together.
 */
using Android.App;
using Android.Content.PM;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;
using AndroidX.Core.View;
using AndroidX.RecyclerView.Widget;
using TELNORO.Common.Utilities;
using TELNORO.Style.Android.UIKit;
using InspectionAndroid.Controllers;
using InspectionAndroid.CustomLayout;
using InspectionAndroid.CustomLayout.CustomRecyclerViewHolder;
using InspectionAndroid.Interfaces;

namespace InspectionAndroid.Activities
{
    [Activity(Theme = "@style/AppTheme", WindowSoftInputMode = SoftInput.StateHidden | SoftInput.AdjustPan, ConfigurationChanges = ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale | ConfigChanges.Touchscreen | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Navigation | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize | ConfigChanges.Density | ConfigChanges.LayoutDirection | ConfigChanges.ColorMode | ConfigChanges.FontScale)]
    public class MediaPreviewActivity : UIBaseNavigationActivity<MediaPreviewController>, IMediaPreviewActivity
    {
        /// <summary>
        /// View types returned by SliderAdapter_GetItemViewType and used by
        /// SliderAdapter_OnCreateViewHolder to choose the preview holder.
        /// </summary>
        public const int ImagePreviewViewType = 0;
        public const int MediaPreviewViewType = 1;
        public const int MessagePreviewViewType = 2;

        /// <summary>
        /// Margin and spacing values in dp, applied through the Dp helpers or converted with
        /// AndroidUtilities.ToDp.
        /// </summary>
        public const int PaddingX = 10;
        public const int PaddingY = 10;
        public const int ItemSpacingY = 10;
        public const int ImageSpacingX = 15;

        /// <summary>
        /// Converted once when the class loads, and used both as the thumbnail strip height and as
        /// the width and height of each thumbnail holder.
        /// </summary>
        public static readonly int ThumbnailHeight = AndroidUtilities.ToDp(100);

        private UITextButton _RemoveBtn;
        private UITextButton _ShareBtn;
        private UITextButton _EditBtn;
        private AndroidX.ConstraintLayout.Widget.ConstraintLayout _MainContainer;
        private AndroidX.ConstraintLayout.Widget.ConstraintLayout _BottomSubContainer;
        private CardView _BottomContainer;
        private RecyclerView _SliderRV;
        private RecyclerView _ThumbnailRV;
        private UIRecyclerViewAdapter _SliderAdapter;
        private UIRecyclerViewAdapter _ThumbnailAdapter;
        private LinearLayoutManager _SliderLayoutManager;
        private PagerSnapHelper _SliderSnapHelper;

        /// <summary>
        /// The setter only scrolls the slider and does not write _Position; the backing field is
        /// updated when the resulting ScrollChange event reaches SliderRV_ScrollChange.
        /// </summary>
        public int Position
        {
            get => _Position;
            set
            {
                _SliderRV.ScrollToPosition(value);
            }
        }

        /// <summary>
        /// Index of the snapped slider item, or -1 when none is snapped; button clicks act on this
        /// index and thumbnail binding highlights it.
        /// </summary>
        private int _Position = -1;

        /// <summary>
        /// Keeps the slider and the thumbnail strip in step, because both show the same
        /// DocumentList index.
        /// </summary>
        public override void NotifyItemChanged(int index)
        {
            _SliderAdapter.NotifyItemChanged(index);
            _ThumbnailAdapter.NotifyItemChanged(index);
        }

        /// <summary>
        /// After a removal the snapped item may have changed, so the position is re-read from the
        /// snap helper and the selection, buttons and autoplay are refreshed with no previous item
        /// to deselect.
        /// </summary>
        public override void NotifyItemRemoved(int index)
        {
            _SliderAdapter.NotifyItemRemoved(index);
            _ThumbnailAdapter.NotifyItemRemoved(index);
            SliderPositionChanged(-1, _Position = GetCurrentPosition());
        }

        /// <summary>
        /// Must run after InitEvent has installed the adapter delegates. Both item counts read
        /// DocumentList.Count live, so later list changes only need a notify call.
        /// </summary>
        public void MediaLoaded()
        {
            // Item Adapter

            _SliderAdapter.ItemCountDelegate = () =>
            {
                return Controller.DocumentList.Count;
            };

            _ThumbnailAdapter.ItemCountDelegate = () =>
            {
                return Controller.DocumentList.Count;
            };

            // Notify Data Change and Scroll To Position

            _SliderLayoutManager.ScrollToPosition(Controller.StartPosition);
            // The scroll to StartPosition comes before the data-set notification, so the first
            // layout pass lands on that item and its snap triggers the first position update.
            _SliderAdapter.NotifyDataSetChanged();
            _ThumbnailAdapter.NotifyDataSetChanged();
        }

        protected override void InitNavigation()
        {
            // A null title leaves the navigation bar without title text over the preview.
            TitleText = null;
        }

        /// <summary>
        /// Root of the activity layout; the slider and the bottom card are added into it, so it
        /// must exist before either is built.
        /// </summary>
        private void InitMainContainer()
        {
            _MainContainer = new AndroidX.ConstraintLayout.Widget.ConstraintLayout(Activity);
            _MainContainer.SetMatchParent();
            ContentView.AddView(_MainContainer);
        }

        /// <summary>
        /// Builds the horizontal pager. The PagerSnapHelper makes each swipe settle on exactly one
        /// item, which GetCurrentPosition treats as the current document.
        /// </summary>
        private void InitSliderRecyclerView()
        {
            _SliderAdapter = new UIRecyclerViewAdapter();

            _SliderLayoutManager = new LinearLayoutManager(Activity)
            {
                Orientation = LinearLayoutManager.Horizontal
            };

            _SliderRV = new UIRecyclerView(Activity);
            _SliderSnapHelper = new PagerSnapHelper();



            // Stable IDs come from HASH_CODE, so the item animator can follow documents across
            // removals instead of rebinding by index.
            _SliderAdapter.HasStableIds = true;
            _SliderRV.SetLayoutManager(_SliderLayoutManager);
            _SliderRV.SetItemAnimator(new DefaultItemAnimator());
            _SliderRV.SetAdapter(_SliderAdapter);
            // Keeps up to five off-screen pages cached, so swiping back and forth does not rebind
            // them each time.
            _SliderRV.SetItemViewCacheSize(5);

            // Turns off focus and split touch so the pager does not take focus or handle several
            // fingers on different children at once.
            _SliderRV.FocusableInTouchMode = _SliderRV.Focusable = _SliderRV.MotionEventSplittingEnabled = false;
            _SliderRV.HasFixedSize = true;
            _SliderSnapHelper.AttachToRecyclerView(_SliderRV);
            _MainContainer.AddView(_SliderRV);
        }
        /// <summary>
        /// Builds the elevated grey card at the bottom. It holds the thumbnail strip above a row of
        /// share, edit and remove icon buttons.
        /// </summary>
        private void InitBottomContainer()
        {
            _BottomContainer = new CardView(Activity);
            _BottomSubContainer = new AndroidX.ConstraintLayout.Widget.ConstraintLayout(Activity);

            _ThumbnailAdapter = new UIRecyclerViewAdapter();
            _ThumbnailRV = new UIRecyclerView(Activity);
            _ShareBtn = UIThemeButton.TransparentThemeSolidOvalIcon(Activity, "\uF064");
            _EditBtn = UIThemeButton.TransparentThemeSolidOvalIcon(Activity, "\uF044");
            _RemoveBtn = UIThemeButton.TransparentThemeSolidOvalIcon(Activity, "\uF1F8");
            _BottomContainer.SetClipToPadding(false);
            _BottomContainer.SetClipChildren(false);
            _BottomContainer.UseCompatPadding = false;
            _BottomContainer.Elevation = _BottomContainer.CardElevation = AndroidUtilities.ToDp(5);
            _BottomContainer.SetBackgroundColor(Android.Graphics.Color.ParseColor("#E8E8E8"));

            _BottomSubContainer.SetWidthMatchParentHeightWrapContent();
            _BottomSubContainer.SetDpPaddingY(10);

            _ThumbnailAdapter.HasStableIds = true;

            // The horizontal padding and the item decoration both use ImageSpacingX, so the
            // strip's outer edges get the same gap as the space between thumbnails.
            _ThumbnailRV.SetDpPaddingX(ImageSpacingX);
            _ThumbnailRV.SetLayoutManager(new LinearLayoutManager(Activity) { Orientation = LinearLayoutManager.Horizontal });
            _ThumbnailRV.SetItemAnimator(new DefaultItemAnimator());
            _ThumbnailRV.AddItemDecoration(new UIHorizontalSpacingItemDecorator(AndroidUtilities.ToDp(ImageSpacingX)));
            _ThumbnailRV.SetAdapter(_ThumbnailAdapter);
            // A larger cache than the slider's, because thumbnails are small and many are visible
            // at once.
            _ThumbnailRV.SetItemViewCacheSize(20);
            _ThumbnailRV.FocusableInTouchMode = _ThumbnailRV.Focusable = _ThumbnailRV.MotionEventSplittingEnabled = false;
            _ThumbnailRV.HasFixedSize = true;

            _BottomSubContainer.AddView(_ThumbnailRV, _ShareBtn, _EditBtn, _RemoveBtn);
            _BottomContainer.AddView(_BottomSubContainer);
            _MainContainer.AddView(_BottomContainer);
        }
        /// <summary>
        /// The order matters: the main container must exist before the slider and the bottom card
        /// are added to it.
        /// </summary>
        protected override void InitLayout()
        {
            InitMainContainer();
            InitSliderRecyclerView();
            InitBottomContainer();
        }
        /// <summary>
        /// ConstraintLayout constraints refer to views by ID, so each view gets a fixed ID here
        /// before any constraint is set.
        /// </summary>
        protected override void InitConstraint()
        {
            _MainContainer.Id = 100;
            _BottomContainer.Id = 101;
            _BottomSubContainer.Id = 102;
            _SliderRV.Id = 103;
            _ThumbnailRV.Id = 104;
            _ShareBtn.Id = 105;
            _EditBtn.Id = 106;
            _RemoveBtn.Id = 107;

            // A size of 0, 0 means match-constraints, so the slider stretches across the container
            // and fills the space above the bottom card.
            _SliderRV
                .SetLayoutParams<AndroidX.ConstraintLayout.Widget.ConstraintLayout.LayoutParams>(0, 0)
                .LeftToLeft(_MainContainer)
                .TopToTop(_MainContainer)
                .RightToRight(_MainContainer)
                .BottomToTop(_BottomContainer);

            _BottomContainer
                .SetHeightWrapContent<AndroidX.ConstraintLayout.Widget.ConstraintLayout.LayoutParams>(0)
                .LeftToLeft(_MainContainer)
                .RightToRight(_MainContainer)
                .BottomToBottom(_MainContainer);

            // A width of 0 stretches the strip between the sub-container's edges; its height is
            // fixed at ThumbnailHeight pixels, with a gap above the button row.
            _ThumbnailRV
                .SetLayoutParams<AndroidX.ConstraintLayout.Widget.ConstraintLayout.LayoutParams>(0, ThumbnailHeight)
                .LeftToLeft(_BottomSubContainer)
                .RightToRight(_BottomSubContainer)
                .BottomToTop(_ShareBtn)
                .SetDpMarginBottom(PaddingY);

            // Share is pinned to the bottom-left, remove to the right edge, and edit is placed
            // between them, aligned to their tops.
            _ShareBtn
                .SetWrapContent<AndroidX.ConstraintLayout.Widget.ConstraintLayout.LayoutParams>()
                .BottomToBottom(_BottomSubContainer)
                .LeftToLeft(_ThumbnailRV)
                .SetDpMarginLeft(PaddingX);

            _EditBtn
                .SetWrapContent<AndroidX.ConstraintLayout.Widget.ConstraintLayout.LayoutParams>()
                .LeftToRight(_ShareBtn)
                .TopToTop(_ShareBtn)
                .RightToLeft(_RemoveBtn);

            _RemoveBtn
                .SetWrapContent<AndroidX.ConstraintLayout.Widget.ConstraintLayout.LayoutParams>()
                .TopToTop(_EditBtn)
                .RightToRight(_ThumbnailRV)
                .SetDpMarginRight(PaddingX);
        }
        /// <summary>
        /// The buttons start disabled, because nothing is snapped yet; ButtonEnabled turns them on
        /// once a position is known. Each click sends the current _Position to the controller.
        /// </summary>
        protected override void InitEvent()
        {
            _ShareBtn.Enabled = _EditBtn.Enabled = _RemoveBtn.Enabled = false;
            _ShareBtn.Click += (s, e) =>
            {
                Controller.ShareDocument(_Position);
            };
            _EditBtn.Click += (s, e) =>
            {
                Controller.EditImage(_Position);
            };
            _RemoveBtn.Click += (s, e) =>
            {
                Controller.RemoveAt(_Position);
            };

            _SliderRV.ScrollChange += SliderRV_ScrollChange;
            // Both adapters give the same stable ID for an index, so the two lists stay matched
            // when items change.
            _SliderAdapter.GetItemIdDelegate = p => { return Controller.DocumentList[p].HASH_CODE; };
            _SliderAdapter.GetItemViewTypeDelegate = SliderAdapter_GetItemViewType;
            _SliderAdapter.OnCreateViewHolderDelegate = SliderAdapter_OnCreateViewHolder;
            _SliderAdapter.OnViewHolderBinding += SliderAdapter_OnViewHolderBinding;

            _ThumbnailAdapter.GetItemIdDelegate = p => { return Controller.DocumentList[p].HASH_CODE; };
            _ThumbnailAdapter.OnCreateViewHolderDelegate = (p, v) =>
            {
                // Every thumbnail uses the same square selection holder, so this adapter needs no
                // view-type delegate.
                return new UIImageFrameViewHolder.UISelectionViewHolder(Activity, ThumbnailHeight, ThumbnailHeight);
            };
            _ThumbnailAdapter.OnViewHolderBinding += ThumbnailAdapter_OnViewHolderBinding;
        }

        /// <summary>
        /// Scroll events fire many times during a swipe; the work only runs when the snapped index
        /// actually differs from _Position. The assignment inside the call passes the old value
        /// first and then stores the new one.
        /// </summary>
        private void SliderRV_ScrollChange(object sender, View.ScrollChangeEventArgs e)
        {
            var position = GetCurrentPosition();
            if (_Position != position)
            {
                SliderPositionChanged(_Position, _Position = position);
            }
        }


        /// <summary>
        /// If the thumbnail holder is on screen, its selection flag is flipped directly and no
        /// rebind is needed. Otherwise a change notification makes
        /// ThumbnailAdapter_OnViewHolderBinding set the flag when the holder is next bound.
        /// </summary>
        private void NotifyThumbnailItemChanged(int position, bool selected)
        {
            if (_ThumbnailRV.FindViewHolderForAdapterPosition(position) is UIImageFrameViewHolder.UISelectionViewHolder holder)
            {
                holder.ItemSelected = selected;
            }
            else _ThumbnailAdapter.NotifyItemChanged(position);
        }

        /// <summary>
        /// Moves the highlight from the old thumbnail to the new one, updates the buttons and
        /// autoplays the new item. The thumbnail scroll is posted so it runs after any pending
        /// layout of the strip, and it is skipped when there is no position.
        /// </summary>
        private void SliderPositionChanged(int old_position, int new_position)
        {
            NotifyThumbnailItemChanged(old_position, false);

            if (new_position != -1) _ThumbnailRV.Post(() =>
            {
                _ThumbnailRV.SmoothScrollToPosition(new_position);
            });

            NotifyThumbnailItemChanged(new_position, true);
            ButtonEnabled(new_position);
            AutoPlayVideo(new_position);
        }

        /// <summary>
        /// Every button is disabled when the index is outside DocumentList. Share needs an existing
        /// file; edit also needs an image and an editable controller; remove only needs the
        /// controller to be editable.
        /// </summary>
        private void ButtonEnabled(int position)
        {
            if (!Controller.HasPosition(position))
            {
                _ShareBtn.Enabled = _EditBtn.Enabled = _RemoveBtn.Enabled = false;
                return;
            }

            var model = Controller.DocumentList[position];
            _ShareBtn.Enabled = model.EXISTED;
            _EditBtn.Enabled = model.EXISTED && model.MIME_TYPE == "image" && Controller.Editable;
            _RemoveBtn.Enabled = Controller.Editable;
        }

        /// <summary>
        /// Only acts when the holder at that position is a media holder that is already attached
        /// and not playing. For an image, a message or an off-screen position nothing happens.
        /// </summary>
        private void AutoPlayVideo(int position)
        {
            var holder = _SliderRV.FindViewHolderForAdapterPosition(position);
            if (holder is UIMediaPreviewViewHolder && !(holder as UIMediaPreviewViewHolder).VideoView.IsPlaying) (holder as UIMediaPreviewViewHolder).VideoView.Start();
        }

        /// <summary>
        /// Returns the adapter index of the view the snap helper would settle on, or -1 when it
        /// finds none, for example on an empty list.
        /// </summary>
        private int GetCurrentPosition() => _SliderSnapHelper.FindSnapView(_SliderLayoutManager) is View view ? _SliderLayoutManager.GetPosition(view) : -1;

        /// <summary>
        /// An existing image gets the image view, an existing video or audio file gets the media
        /// view, and anything else gets the message view. For example, a missing image file is
        /// shown as a message.
        /// </summary>
        private int SliderAdapter_GetItemViewType(int position)
        {
            var document = Controller.DocumentList[position];
            if (document.EXISTED && document.MIME_TYPE == "image") return ImagePreviewViewType;
            else if (document.EXISTED && (document.MIME_TYPE == "video" || document.MIME_TYPE == "audio")) return MediaPreviewViewType;
            else return MessagePreviewViewType;
        }

        private RecyclerView.ViewHolder SliderAdapter_OnCreateViewHolder(ViewGroup view, int view_type)
        {
            if (view_type == ImagePreviewViewType) return new UIImagePreviewViewHolder(Activity);
            else if (view_type == MediaPreviewViewType) return new UIMediaPreviewViewHolder(Activity);
            else return new UIMessagePreviewViewHolder(Activity);
        }

        /// <summary>
        /// Binds by the holder's view type, which was chosen from the same document in
        /// SliderAdapter_GetItemViewType. The message text tells a file that exists but is not
        /// supported apart from one that is missing.
        /// </summary>
        private void SliderAdapter_OnViewHolderBinding(RecyclerView.ViewHolder view, int position)
        {
            var model = Controller.DocumentList[position];

            if (view.ItemViewType == ImagePreviewViewType) ((UIImagePreviewViewHolder)view).SetImage(model.PATH);
            else if (view.ItemViewType == MediaPreviewViewType) ((UIMediaPreviewViewHolder)view).VideoView.SetVideoPath(model.PATH);
            else ((UIMessagePreviewViewHolder)view).MessageText = model.EXISTED ? "File is not supported" : "File not found";
        }

        private void ThumbnailAdapter_OnViewHolderBinding(RecyclerView.ViewHolder view, int position)
        {
            var holder = (UIImageFrameViewHolder.UISelectionViewHolder)view;
            var model = Controller.DocumentList[position];
            // Tapping a thumbnail scrolls the slider to it; the scroll event that follows moves
            // the highlight there.
            holder.ItemClickHandler = (p) =>
            {
                _SliderRV.ScrollToPosition(p);
            };

            holder.SetImage(model, model.THUMBNAIL_MEDIUM);
            // Kept in line with _Position, so recycled holders do not keep a stale highlight.
            holder.ItemSelected = position == _Position;
        }
    }
}
