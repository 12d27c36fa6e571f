/*
 * Lists database files from Controller.FileList.ResultList, and each keystroke in the search bar
 * is passed to Controller.SearchResult. Controller.QuickLogin picks between two modes. In quick
 * login the screen is a plain picker with no navigation buttons. Otherwise browse and submit
 * buttons are added, and each row gets sync and delete actions. The controller drives list updates
 * through the Notify overrides. Each row's stable id is its entry's Instance.Id, so those ids need
 * to be unique across the list.
 */
using System.Globalization;
using Android.App;
using Android.Content.PM;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using Android.Text;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using TELNORO.Common.Utilities.Extension;
using TELNORO.Common.Utilities.Models;
using TELNORO.Mobile.Infrastructure.File;
using TELNORO.Style.Android;
using TELNORO.Style.Android.UIKit;
using InspectionAndroid.Controllers;
using InspectionAndroid.CustomLayout.CustomRecyclerViewHolder;
using InspectionAndroid.Interfaces;

namespace InspectionAndroid.Activities
{
    [Activity(Theme = "@style/AppTheme",ConfigurationChanges = ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale | ConfigChanges.Touchscreen | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Navigation | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize | ConfigChanges.Density | ConfigChanges.LayoutDirection | ConfigChanges.ColorMode | ConfigChanges.FontScale, WindowSoftInputMode = SoftInput.StateHidden | SoftInput.AdjustPan )]
    public class RestoreDatabaseActivity : UIBaseSearchBarNavigationActivity<RestoreDatabaseController>,IRestoreDatabaseActivity
    {
        /// <summary>
        /// View type for the plain selectable row, used when QuickLogin is true.
        /// </summary>
        public const int DatabasePickerViewType = 0;
        
        /// <summary>
        /// View type for rows that carry sync and delete buttons, used when QuickLogin is false.
        /// </summary>
        public const int RestoreDatabaseViewType = 1;
        
        private UITextButton _BrowseNavBtn;

        private UITextButton _SubmitNavBtn;

        private RecyclerView _FileRV;
        private UIRecyclerViewAdapter _FileAdapter;
        /// <summary>
        /// Set once in InitEvent and returned for every position, so all rows on the screen share
        /// one view type.
        /// </summary>
        private int _ViewType;

        public string SearchText 
        { 
            get => SearchBar.Text;
            set => SearchBar.SetText(value,false);
        }

        public override void NotifyItemInserted(int position) => _FileAdapter.NotifyItemInserted(position);

        public override void NotifyItemRemoved(int position) => _FileAdapter.NotifyItemRemoved(position);

        /// <summary>
        /// A position of -1 is ignored. If the row is on screen, its holder is rebound in place and
        /// the adapter is not notified. Otherwise the adapter is notified, so the row binds fresh
        /// when it next appears.
        /// </summary>
        public override void NotifyItemChanged(int position)
        {
            if(position == -1)
                return;
            
            var viewHolder = _FileRV.FindViewHolderForAdapterPosition(position);
            if (viewHolder != null)
            {
                FileAdapter_OnViewHolderBinding(viewHolder,position);
                return;
            }
            
            _FileAdapter.NotifyItemChanged(position);
        }

        public override void NotifyDataSetChanged() => _FileAdapter.NotifyDataSetChanged();
        
        protected override void InitNavigation()
        {
            TitleText = "Restore Database";
            SearchBar.HideFilterButton = true;

            // In quick login neither button is created, so both fields stay null; InitEvent checks
            // QuickLogin again before it attaches the click handlers.
            if (Controller.QuickLogin)
                return;
                
            _BrowseNavBtn = AddRightBarItem("\xf067");
            _SubmitNavBtn = AddRightBarItem("\xf00c");
        }
        
        private void InitFileRecyclerView()
        {
            _FileRV = new RecyclerView(Activity);
            _FileAdapter = new UIRecyclerViewAdapter
            {
                HasStableIds = true
            };
            _FileRV.SetMatchParent();
            _FileRV.SetLayoutManager(new LinearLayoutManager(Activity));
            _FileRV.SetItemAnimator(new DefaultItemAnimator());
            _FileRV.SetAdapter(_FileAdapter);
            // Keeps up to 20 off-screen rows bound and ready before they fall back to the shared
            // recycled pool.
            _FileRV.SetItemViewCacheSize(20);
            _FileRV.FocusableInTouchMode = _FileRV.Focusable = _FileRV.MotionEventSplittingEnabled = false;
            _FileRV.HasFixedSize = true;
            ContentView.AddView(_FileRV);
        }
        
        protected override void InitLayout()
        {
            InitFileRecyclerView();
        }

        protected override void InitEvent()
        {
            // Picks the row layout for the whole list from the login mode.
            _ViewType = Controller.QuickLogin ? DatabasePickerViewType : RestoreDatabaseViewType;
            
            SearchBar.TextChanged += (s,e) => Controller.SearchResult(SearchBar.Text);
            
            if(!Controller.QuickLogin)
                _BrowseNavBtn.Click += (s,e) => Controller.Browse();
            
            if(!Controller.QuickLogin)
                _SubmitNavBtn.Click += (s,e) => Controller.Submit();
            
            // Count and ids are read live from ResultList, so the filtered results decide which
            // rows show.
            _FileAdapter.ItemCountDelegate = () => Controller.FileList.ResultList.Count;
            _FileAdapter.GetItemIdDelegate = (p) => Controller.FileList.ResultList[p].Instance.Id;
            _FileAdapter.GetItemViewTypeDelegate = (p) => _ViewType;
            // t is the view type. Any value other than RestoreDatabaseViewType gets the plain
            // holder.
            _FileAdapter.OnCreateViewHolderDelegate = (v,t) =>
            {
                if(t == RestoreDatabaseViewType)
                    return new UIRestoreDatabaseViewHolder.UIButtonViewHolder(Activity);
                return new UIRestoreDatabaseViewHolder(Activity);
            };
            _FileAdapter.OnViewHolderBinding += FileAdapter_OnViewHolderBinding;
        }

        private void FileAdapter_OnViewHolderBinding(RecyclerView.ViewHolder view, int position)
        {
            var item = Controller.FileList.ResultList[position];
            // Branches on the holder's own view type, which matches _ViewType because every row
            // reports that type.
            if (view.ItemViewType == RestoreDatabaseViewType)
            {
                UIRestoreDatabaseViewHolder.UIButtonViewHolder item2 = (UIRestoreDatabaseViewHolder.UIButtonViewHolder) view;
                item2.SyncClickHandler = Controller.PresentSetting;
                item2.DeleteClickHandler = Controller.DeleteAt;
                // The button holder is a subclass of the plain holder, so the shared title,
                // subtitle and selection setup runs on it too.
                SetRestoreDatabaseViewHolder(item2, item);
                // This reduces to IsSupport && (!HasLogin || !IsCurrent). Unsupported files never
                // sync. After login, the current database also can't sync: HasLogin true,
                // IsSupport true and IsCurrent true give false.
                item2.Syncable = (!Controller.HasLogin && item.Source.IsSupport) || ( Controller.HasLogin && item.Source.IsSupport && !item.Instance.IsCurrent);
                // Only the current database is protected from deletion, and only while logged in.
                item2.Deletable = !Controller.HasLogin || !item.Instance.IsCurrent;
            }
            else
            {
                SetRestoreDatabaseViewHolder((UIRestoreDatabaseViewHolder)view,item);
            }
        }

        private void SetRestoreDatabaseViewHolder(UIRestoreDatabaseViewHolder holder,InstanceObject<RestoreDatabaseController.Instance,DbInfo> item)
        {
            holder.ItemClickHandler = Controller.SelectAt;
            holder.TitleText = item.Source.FileName;
            holder.ItemSelected = item.Instance.Selected;
            // The assignment both sets Enabled and picks the branch, so a row whose file has an
            // error is disabled and shows its error.
            if (holder.Enabled = !item.Source.HasError)
            {
                // Fields are separated by semicolons. The date uses a 12-hour clock with AM/PM and
                // the invariant culture, so the format does not change with the device locale. A
                // null CreateDate leaves the last field empty.
                holder.SubtitleText = $"{item.Source.VesselId}; {item.Source.VesselName}; v{item.Source.Version.VersionString}; {item.Source.CreateDate?.ToString("dd/MM/yyyy hh:mm:ss tt", CultureInfo.InvariantCulture)};";
            }
            else
            {
                // For a failed file, the subtitle shows the exception message in place of the file
                // details.
                holder.SubtitleText = item.Source.Exception.Message;
            }
        }
    }
}
