/*
 * Lists PDF export options and submits the chosen ones. The recycler adapter gets its count and
 * rows through delegates that read Controller.ItemList on every call, so the list always reflects
 * the controller's current state. Toggling a row calls Controller.SelectAt, and the bar button
 * calls Controller.Submit. NotifyDataSetChanged rebinds every row after the controller's data
 * changes.
 */
using Android.App;
using Android.Content.PM;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using TELNORO.Mobile.Inspection;
using TELNORO.Style.Android;
using TELNORO.Style.Android.UIKit;
using InspectionAndroid.Controllers;
using InspectionAndroid.CustomLayout.CustomRecyclerViewHolder;
using Plugin.DeviceInfo;

namespace InspectionAndroid.Activities
{
    [Activity(Theme = "@style/AppTheme", WindowSoftInputMode = SoftInput.AdjustPan | SoftInput.StateAlwaysHidden, ConfigurationChanges = ConfigChanges.ScreenLayout | ConfigChanges.Orientation | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize)]
    public class ReportChecklistPdfExportActivity : UIBaseNavigationActivity<ReportChecklistPdfExportController>
    {
        private UITextButton _SubmitNavBtn;

        private RecyclerView _ItemRV;
        private UIRecyclerViewAdapter _ItemAdapter;

        public override void NotifyDataSetChanged() => _ItemAdapter.NotifyDataSetChanged();
        protected override void InitNavigation()
        {
            TitleText = "Pdf Export Options";

            // Adds a right bar button labelled with an icon-font glyph; it submits in InitEvent.
            _SubmitNavBtn = AddRightBarItem("\uF00C");
        }
        private void InitItemRecyclerView()
        {
            _ItemAdapter = new UIRecyclerViewAdapter();
            _ItemRV = new RecyclerView(Activity);

            _ItemRV.SetMatchParent();
            _ItemRV.SetLayoutManager(new LinearLayoutManager(Activity));
            _ItemRV.SetItemAnimator(new DefaultItemAnimator());
            _ItemRV.SetAdapter(_ItemAdapter);
            // Rows never take focus, and motion event splitting is off, so a multi-touch gesture
            // cannot reach two rows at once.
            _ItemRV.Focusable = _ItemRV.FocusableInTouchMode = _ItemRV.MotionEventSplittingEnabled = false;
            _ItemRV.HasFixedSize = true;

            ContentView.AddView(_ItemRV);
        }
        protected override void InitLayout()
        {
            InitItemRecyclerView();
        }
        protected override void InitEvent()
        {
            _SubmitNavBtn.Click += (s, e) =>
            {
                Controller.Submit();
            };

            _ItemAdapter.ItemCountDelegate = () => {
                return Controller.ItemList.Count;
            }; _ItemAdapter.OnCreateViewHolderDelegate = (v, p) => {
                // Every row uses the same holder type, whatever the view type argument.
                return new UIReportChecklistFilterViewHolder(Activity);
            }; _ItemAdapter.OnViewHolderBinding += ItemAdapter_OnViewHolderBinding;
        }
        private void ItemAdapter_OnViewHolderBinding(RecyclerView.ViewHolder view, int position)
        {
            var viewHolder = (UIReportChecklistFilterViewHolder)view;
            var itemCount = Controller.ItemList.Count;
            var item = Controller.ItemList[position];

            // Assigning rather than adding the handler replaces the one left on a recycled holder,
            // so a toggle fires SelectAt only once.
            viewHolder.SelectedChangedHandler = (p, v) =>
            {
                Controller.SelectAt(p);
            }; viewHolder.TitleText = item.Title;
            viewHolder.ItemSelected = item.Selected;
            // The separator is shown only below LastCategoryIndex or InCompletedItemIndex. For
            // example, if LastCategoryIndex is 3, row 3 shows its separator and rows 0 to 2 hide
            // theirs.
            viewHolder.HideSeparator = !(position == Controller.LastCategoryIndex || position == Controller.InCompletedItemIndex);
        }
    }

}
