/*
 * Lists every finding in Controller.ReportList as a card, with a New Finding button and a camera
 * shortcut above the list, and serves as a tab of a tab control. Each finding selects a card type
 * from its own attached documents. A finding without documents gets a plain content card. A
 * finding with documents gets a card holding a paged image frame, and that frame takes its counts,
 * ids and bindings from delegates set here. A spinner stays shown until the controller reports its
 * first change through one of the Notify overrides. Reset puts the screen back into that loading
 * state and shows an empty-list label in its place once the list turns out to be empty.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using TELNORO.Mobile.Inspection;
using TELNORO.Mobile.Inspection.Models;
using TELNORO.Style.Android;
using TELNORO.Style.Android.UIKit;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using InspectionAndroid.Controllers;
using InspectionAndroid.CustomLayout.CustomRecyclerViewHolder;
using InspectionAndroid.CustomLayout.ThemeInputCollection;
using InspectionAndroid.Interfaces;

namespace InspectionAndroid.Activities
{
    [Activity(Theme = "@style/AppTheme", ConfigurationChanges = ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale | ConfigChanges.Touchscreen | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Navigation | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize | ConfigChanges.Density | ConfigChanges.LayoutDirection | ConfigChanges.ColorMode | ConfigChanges.FontScale, WindowSoftInputMode = SoftInput.StateHidden | SoftInput.AdjustPan)]
    public class FindingOverviewActivity : UIBaseNavigationActivity<FindingOverviewController>, IUITabControl, IReset
    {
        /// <summary>
        /// View types returned by FindingAdapter_GetItemViewType and checked when holders are
        /// created and bound.
        /// </summary>
        public const int ContentViewType = 0,
                         ImageFrameViewType = 1;

        private UITextButton _MenuNavBtn;
        private LinearLayout _TopContainer;
        private ConstraintLayout _ContentContainer;
        private UIDoubleView<UITextButton, UITextButton> _NewFindingBtn;
        private RecyclerView _FindingRV;
        /// <summary>
        /// Only a delegate host: the item count, view type, holder creation and binding are all
        /// supplied in InitEvent.
        /// </summary>
        private UIRecyclerViewAdapter _FindingAdapter;
        private UITextLabel _ProgressLabel;
        private ProgressBar _Progress;

        public string TabBarTitle
        {
            get { return "Findings"; }
        }

        public string TabBarIcon
        {
            get { return "\uF15C"; }
        }

        public override bool ManualAttachBackButton { get { return true; } }

        /// <summary>
        /// Upper limit on card width in dp, given to each view holder at creation.
        /// </summary>
        public int MaxCardWidth { get; private set; }

        public override void ViewLoaded()
        {
            var screenSize = AndroidUtilities.GetDeviceViewPortSize(Activity);
            // Uses the shorter screen side, so the limit stays the same when the device rotates,
            // and subtracts the card margin on both sides. For example, a 360 dp short side with a
            // MarginX of 16 gives 328. It is set before base.ViewLoaded continues the load.
            MaxCardWidth = System.Math.Min(screenSize.Width, screenSize.Height).ToDp() - UIFindingOverviewViewHolder.MarginX * 2;
            base.ViewLoaded();
        }

        public override bool ViewBackPressed()
        {
            // Sends the whole task to the background instead of closing this screen.
            Activity.MoveTaskToBack(true);
            return false;
        }

        public override void ViewSizeChanged(int width, int height, int old_width, int old_height)
        {
            // Skips sizes where either width is 0, such as the first layout pass, and rebinds all
            // cards only on a real resize, so they pick up the new width.
            if (width != 0 && old_width != 0)
            {
                _FindingAdapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Every Notify override first leaves the loading state. It hides the spinner and shows "No
        /// result" only when ReportList is empty, then forwards the same notification to the
        /// adapter.
        /// </summary>
        public override void NotifyItemChanged(int position)
        {
            _Progress.Visibility = ViewStates.Gone;
            _ProgressLabel.Visibility = Controller.ReportList.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
            _FindingAdapter.NotifyItemChanged(position);
        }

        public override void NotifyItemInserted(int position)
        {
            _Progress.Visibility = ViewStates.Gone;
            _ProgressLabel.Visibility = Controller.ReportList.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
            _FindingAdapter.NotifyItemInserted(position);
        }


        public override void NotifyItemRemoved(int position)
        {
            _Progress.Visibility = ViewStates.Gone;
            _ProgressLabel.Visibility = Controller.ReportList.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
            _FindingAdapter.NotifyItemRemoved(position);
        }

        public override void NotifyDataSetChanged()
        {
            _Progress.Visibility = ViewStates.Gone;
            _ProgressLabel.Visibility = Controller.ReportList.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
            _FindingAdapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Returns the screen to its loading state. The spinner shows again and the empty label
        /// hides until the next Notify call. The title and the New Finding permission are also read
        /// again from AppSetting.
        /// </summary>
        public void Reset()
        {
            TitleText = AppSetting.VESSEL.VESSEL_NAME;
            // The button is enabled only while the grant value is at least 12.
            _NewFindingBtn.Enabled = AppSetting.IS_REPORT_EVENT_GRANTED >= 12;
            _ProgressLabel.Visibility = ViewStates.Gone;
            _Progress.Visibility = ViewStates.Visible;
        }

        protected override void InitNavigation()
        {
            SubtitleText = "Findings Overview";
            InsertLeftBarLogo(2131165274);
            _MenuNavBtn = AddRightBarItem("\uF0C9");
        }

        private void InitTopInputContainer()
        {
            _TopContainer = new LinearLayout(Activity);
            _NewFindingBtn = UIThemeButton.ThemeRectangleWithTouchableIcon(Activity, "New Finding", "\uF030");
            _TopContainer.SetWidthMatchParentHeightWrapContent();
            // Uses the card margins, in the same units the view holders use, so the button lines
            // up with the cards below it.
            _TopContainer.SetPadding(UIFindingOverviewViewHolder.MarginX, UIFindingOverviewViewHolder.MarginY);
            _TopContainer.SetOrientationVertical();
            _NewFindingBtn.SetWidthMatchParentHeightWrapContent();
            _TopContainer.AddView(_NewFindingBtn);
            ContentView.AddView(_TopContainer);
        }

        private void InitChecklistRecyclerView()
        {
            _ContentContainer = new ConstraintLayout(Activity);
            _FindingRV = new RecyclerView(Activity);
            _FindingAdapter = new UIRecyclerViewAdapter();
            _ProgressLabel = new UITextLabel(Activity);
            _Progress = new ProgressBar(Activity);
            _ContentContainer.SetMatchParent();
            _FindingRV.SetLayoutManager(new LinearLayoutManager(Activity));
            _FindingRV.SetItemAnimator(new DefaultItemAnimator());
            _FindingRV.SetAdapter(_FindingAdapter);
            // Keeps up to 20 off-screen cards built, so scrolling back does not rebind them.
            _FindingRV.SetItemViewCacheSize(20);
            _FindingRV.FocusableInTouchMode = _FindingRV.Focusable = _FindingRV.MotionEventSplittingEnabled = false;
            _FindingRV.HasFixedSize = true;
           _FindingRV.DrawingCacheEnabled = true;
            _FindingRV.DrawingCacheQuality = DrawingCacheQuality.High;
            _ProgressLabel.FontDefault(14);
            _ProgressLabel.Gravity = GravityFlags.CenterHorizontal;
            // The spinner and label are added after the list, so they draw on top of it.
            _ContentContainer.AddView(new View[] { _FindingRV, _Progress, _ProgressLabel });
            ContentView.AddView(_ContentContainer);
        }

        protected override void InitLayout()
        {
            ContentView.SetBackgroundColor(Color.Rgb(248, 251, 252));
            InitTopInputContainer();
            InitChecklistRecyclerView();
        }

        protected override void InitConstraint()
        {
            // Constraints refer to views by id, so each child and the container need a distinct id
            // before the layout rules below are applied.
            _ContentContainer.Id = 100;
            _FindingRV.Id = 101;
            _ProgressLabel.Id = 102;
            _Progress.Id = 103;
            // A 0 by 0 size with all four edges tied to the container makes the list fill it.
            _FindingRV.SetDpLayoutParams<ConstraintLayout.LayoutParams>(0, 0)
                             .LeftToLeft(_ContentContainer)
                             .TopToTop(_ContentContainer)
                             .RightToRight(_ContentContainer)
                             .BottomToBottom(_ContentContainer);
            // The label and the spinner are each pinned to the top and both sides with 0 width, so
            // they span the container width 25 dp below its top edge, over the list.
            _ProgressLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0)
                          .LeftToLeft(_ContentContainer)
                          .TopToTop(_ContentContainer)
                          .RightToRight(_ContentContainer);
            _ProgressLabel.SetDpMarginTop(25);
            _Progress.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0)
                     .LeftToLeft(_ContentContainer)
                     .TopToTop(_ContentContainer)
                     .RightToRight(_ContentContainer);
            _Progress.SetDpMarginTop(25);
        }

        protected override void InitEvent()
        {
            // Starts hidden; only the Notify overrides show it, once the list is known to be
            // empty.
            _ProgressLabel.Text = "No result";
            _ProgressLabel.Visibility = ViewStates.Gone;
            _MenuNavBtn.Click += (s, e) => { HomeController.PresentMenu(Activity); };
            // The button's main area opens a blank finding detail, and its icon part goes straight
            // to taking a photo.
            _NewFindingBtn.FirstView.Click += (s, e) => { Controller.PresentFindingDetail(); };
            _NewFindingBtn.SecondView.Click += (s, e) => { Controller.TakePhoto(); };
            // The count is read from the controller at each call, so the adapter keeps no copy of
            // the list.
            _FindingAdapter.ItemCountDelegate = () => { return Controller.ReportList.Count; };
            _FindingAdapter.GetItemViewTypeDelegate = FindingAdapter_GetItemViewType;
            _FindingAdapter.OnCreateViewHolderDelegate = FindingAdapter_OnViewHolderCreate;
            _FindingAdapter.OnViewHolderBinding += FindingAdapter_OnViewHolderBinding;
        }

        private int FindingAdapter_GetItemViewType(int position)
        {
            // A finding with no documents gets the plain card; one with any documents gets the
            // image card.
            return Controller.ReportList[position].DOCUMENT_MANAGER.Document.Count == 0 ? ContentViewType : ImageFrameViewType;
        }

        private RecyclerView.ViewHolder FindingAdapter_OnViewHolderCreate(ViewGroup parent, int view_type)
        {
            if (view_type == ContentViewType)
            {
                return new UIFindingOverviewViewHolder(Activity, MaxCardWidth);
            }
            // The image card also gets the outer list, which it keeps as its own.
            return new UIFindingOverviewViewHolder.UIImageViewHolder(Activity, MaxCardWidth, _FindingRV);
        }

        private void FindingAdapter_OnViewHolderBinding(RecyclerView.ViewHolder view, int position)
        {
            var item = Controller.ReportList[position];
            // Holders are reused, so the delegates and the image handler are set again at each
            // bind, and the inner frame is refreshed after the text fields so its pages show this
            // finding's images.
            if (view.ItemViewType == ImageFrameViewType)
            {
                var holder = (UIFindingOverviewViewHolder.UIImageViewHolder)view;
                holder.ItemCountDelegate = ImageFrame_ItemCount;
                holder.GetItemIdDelegate = ImageFrame_GetItemId;
                holder.OnViewHolderBindingDelegate = ImageFrame_OnViewHolderBinding;
                holder.ImageClickHandler = Controller.PresentMediaPreview;
                SetFindingViewHolder(holder, item);
                holder.NotifyDataSetChanged();
            }
            else
            {
                SetFindingViewHolder((UIFindingOverviewViewHolder)view, item);
            }
        }

        private void SetFindingViewHolder(UIFindingOverviewViewHolder holder, REPORT_EVENT_INFO item)
        {
            // The click handler is replaced on every bind, so a reused card does not keep the
            // handler of the finding it showed before.
            holder.ItemClickHandler = (p) => { Controller.PresentFindingDetail(p); };
            holder.CategoryText = item.REPORT_TYPE;
            // Missing values show as "-". A creation date of 5 March 2024 shows as "05/03/2024".
            holder.CreatedText = item.REC_CREDATE?.ToString("dd/MM/yyyy") ?? "-";
            holder.UserText = item.REC_CREATOR_NAME ?? "-";
            holder.TitleText = item.TITLE ?? "-";
            holder.DescriptionText = item.DESCRIPTION ?? "-";
        }

        /// <summary>
        /// The frame passes its card's list position as the index, so that position selects the
        /// finding.
        /// </summary>
        private int ImageFrame_ItemCount(int position)
        {
            return Controller.ReportList[position].DOCUMENT_MANAGER.Document.Count;
        }

        private int ImageFrame_GetItemId(int section, int position)
        {
            // The section selects the finding and the position selects one of its documents; the
            // document's HASH_CODE becomes the page's item id.
            return Controller.ReportList[section].DOCUMENT_MANAGER.Document[position].HASH_CODE;
        }

        private void ImageFrame_OnViewHolderBinding(UIImageFrameViewHolder.UIPageViewHolder holder, int section, int position)
        {
            var imgs = Controller.ReportList[section].DOCUMENT_MANAGER.Document;
            var img = imgs[position];
            holder.SetImage(img, img.THUMBNAIL_HIGH);
            // One-based page counter: the second of five images reads "2/5".
            holder.PageText = $"{ position + 1}/{imgs.Count}";
        }
    }
}
