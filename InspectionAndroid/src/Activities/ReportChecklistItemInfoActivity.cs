/*
 * Shows one checklist item's details: a single-line label carrying the controller's navigation
 * text, above a vertical list of title and description rows. InitNavigation puts the item code in
 * the subtitle, and InitLayout adds the label before the list, so the label sits on top. InitEvent
 * fills the label and wires the adapter to Controller.ItemList, and it needs the fields that
 * InitLayout creates, so it must run after it. Rows are read from ItemList each time they bind,
 * and the adapter keeps no copy.
 */
using Android.App;
using Android.Content.PM;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using Android.Graphics;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using TELNORO.Common.Utilities.Extension;
using TELNORO.Style.Android;
using TELNORO.Style.Android.UIKit;
using InspectionAndroid.Controllers;
using InspectionAndroid.CustomLayout.CustomRecyclerViewHolder;

namespace InspectionAndroid.Activities
{
    [Activity(Theme = "@style/AppTheme",ConfigurationChanges = ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale | ConfigChanges.Touchscreen | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Navigation | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize | ConfigChanges.Density | ConfigChanges.LayoutDirection | ConfigChanges.ColorMode | ConfigChanges.FontScale, WindowSoftInputMode = SoftInput.StateHidden | SoftInput.AdjustPan )]
    public class ReportChecklistItemInfoActivity : UIBaseNavigationActivity<ReportChecklistItemInfoController>
    {
        private UITextLabel _NavLabel;
        
        private RecyclerView _ItemRV;
        private UIRecyclerViewAdapter _ItemAdapter;

        /// <summary>
        /// Rebinds every row from the controller's current ItemList; the controller calls this
        /// after it changes that list.
        /// </summary>
        public override void NotifyDataSetChanged() => _ItemAdapter.NotifyDataSetChanged();
        
        protected override void InitNavigation()
        {
            TitleText = "Checklist Item Info";
            // Controller.Item must already be set here, because the subtitle reads its code as the
            // navigation bar is built.
            SubtitleText = Controller.Item.CHECKLISTITEM_CODE;
        }

        private void InitTopContainer()
        {
            _NavLabel = new UITextLabel(Activity);
            _NavLabel.SetWidthMatchParentHeightWrapContent();
            _NavLabel.SetDpPadding(25, 25);
            _NavLabel.FontDefault(text_size: 14);
            // Keeps the label to one line, so a long navigation text cannot push the list further
            // down.
            _NavLabel.SetSingleLine(true);
            _NavLabel.SetTextColor(UITheme.Color.Theme);
            ContentView.AddView(_NavLabel);
        }
        
        private void InitItemRecyclerView()
        {
            _ItemRV = new RecyclerView(Activity);
            _ItemAdapter = new UIRecyclerViewAdapter();

            _ItemRV.SetMatchParent();
            _ItemRV.SetLayoutManager(new LinearLayoutManager(Activity));
            _ItemRV.SetItemAnimator(new DefaultItemAnimator());
            _ItemRV.SetAdapter(_ItemAdapter);
            // Turns off focus and split touch dispatch for the list as a whole; row clicks are
            // left to the view holders.
            _ItemRV.FocusableInTouchMode = _ItemRV.Focusable = _ItemRV.MotionEventSplittingEnabled = false;
            // Tells RecyclerView that adapter changes never change the list's own size, so it
            // skips resizing itself on each update.
            _ItemRV.HasFixedSize = true;
            ContentView.AddView(_ItemRV);
        }

        protected override void InitLayout()
        {
            InitTopContainer();
            InitItemRecyclerView();
        }

        protected override void InitEvent()
        {
            // The navigation text is copied once, so a later change to Controller.Navigation stays
            // hidden until this runs again.
            _NavLabel.Text = Controller.Navigation;
            
            _ItemAdapter.ItemCountDelegate = () => Controller.ItemList.Count;
            // Every row uses the same holder type, so the parent and view type arguments are
            // ignored.
            _ItemAdapter.OnCreateViewHolderDelegate = (p, t) => new UIReportChecklistItemInfoViewHolder(Activity);
            _ItemAdapter.OnViewHolderBinding += ItemAdapter_OnViewHolderBinding;
        }

        private void ItemAdapter_OnViewHolderBinding(RecyclerView.ViewHolder view, int position)
        {
            var holder = (UIReportChecklistItemInfoViewHolder) view;
            // Position comes from the adapter, so ItemList must not shrink without a notify call,
            // or this index can run past its end.
            var item = Controller.ItemList[position];
            holder.TitleText = item.Title;
            // An empty or whitespace-only description is shown as "-" rather than as a blank row.
            holder.DescriptionText = item.Description.IsNullOrWhiteSpace() ? "-" : item.Description;
            holder.DescriptionColor = item.Color;
        }
    }
}
