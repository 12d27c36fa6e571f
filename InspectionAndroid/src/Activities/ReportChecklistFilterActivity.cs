/*
 * A filter screen that lists the controller's filter options in a vertical RecyclerView and has a
 * single nav bar button that submits the choices. The activity holds no list state of its own. The
 * adapter reads its item count and each row from Controller.ItemList every time it binds. A row's
 * selection change is passed back to Controller.SelectAt. The controller then calls
 * NotifyDataSetChanged to redraw all rows.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Android.Framework.Core;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using TELNORO.Style.Android.UIKit;
using InspectionAndroid.Controllers;
using InspectionAndroid.CustomLayout.CustomRecyclerViewHolder;

namespace InspectionAndroid.Activities
{
    [Activity(
                Theme = "@style/AppTheme",
                ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize,
                WindowSoftInputMode = SoftInput.StateAlwaysVisible | SoftInput.AdjustResize
             )]
    public class ReportChecklistFilterActivity : UIBaseNavigationActivity<ReportChecklistFilterController>
    {
        UITextButton _SubmitNavBtn;
        RecyclerView _ItemRV;
        UIRecyclerViewAdapter _ItemAdapter;

        /// <summary>
        /// Rebinds every row, because the item count and row contents are read from
        /// Controller.ItemList when each row binds.
        /// </summary>
        public override void NotifyDataSetChanged()
        {
            _ItemAdapter.NotifyDataSetChanged();
        }

        protected override void InitNavigation()
        {
            TitleText = "Filter Options";

            _SubmitNavBtn = AddRightBarItem("\uf00c");

        }

        /// <summary>
        /// Builds the list that fills ContentView. The adapter starts empty; InitEvent later gives
        /// it its count, view holder and binding callbacks.
        /// </summary>
        private void InitItemRecyclerView()
        {
            _ItemAdapter = new UIRecyclerViewAdapter();
            _ItemRV = new RecyclerView(Activity);

            _ItemRV.SetMatchParent();
            _ItemRV.SetLayoutManager(new LinearLayoutManager(Activity));
            _ItemRV.SetItemAnimator(new DefaultItemAnimator());
            _ItemRV.SetAdapter(_ItemAdapter);
            _ItemRV.FocusableInTouchMode = _ItemRV.Focusable = _ItemRV.MotionEventSplittingEnabled = false;
            _ItemRV.HasFixedSize = true;

            ContentView.AddView(_ItemRV);
        }

        protected override void InitLayout()
        {
            InitItemRecyclerView();
        }

        /// <summary>
        /// Relies on _SubmitNavBtn and _ItemAdapter already existing, so InitNavigation and
        /// InitLayout must have run before this.
        /// </summary>
        protected override void InitEvent()
        {
            _SubmitNavBtn.Click += (s, e) => Controller.Submit();

            _ItemAdapter.ItemCountDelegate = () => Controller.ItemList.Count;
            _ItemAdapter.OnCreateViewHolderDelegate = (v, p) => new UIReportChecklistFilterViewHolder(Activity);
            _ItemAdapter.OnViewHolderBinding += ItemAdapter_OnViewHolderBinding;
        }

        /// <summary>
        /// Recycled view holders are reused for other positions, so each bind sets every property
        /// again, including the selection handler.
        /// </summary>
        void ItemAdapter_OnViewHolderBinding(RecyclerView.ViewHolder view, int position)
        {
            UIReportChecklistFilterViewHolder _view = (UIReportChecklistFilterViewHolder)view;

            int _count = Controller.ItemList.Count;
            ReportChecklistFilterController.Instance _source = Controller.ItemList[position];

            // The handler's first argument is passed to SelectAt, and its second argument is
            // ignored.
            _view.SelectedChangedHandler = (p, v) => Controller.SelectAt(p);
            _view.TitleText = _source.Title;
            _view.ItemSelected = _source.Selected;
            // A separator is shown only on the row at LastCategoryIndex and the row at
            // InCompletedItemIndex, and is hidden on all others. For example, if LastCategoryIndex
            // is 3, row 3 shows a separator and rows 2 and 4 do not.
            _view.HideSeparator = position != Controller.LastCategoryIndex && position != Controller.InCompletedItemIndex;
        }
    }
}
