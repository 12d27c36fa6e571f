/*
 * Lists settings grouped under headers, with sections and rows taken from the controller's
 * MenuHeader and MenuList. Each row shows a title and description in subtitle style, and a tap
 * passes its section and row back to the controller. The NotifyDataSetChanged override reloads the
 * table after the controller changes these lists.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using Android.Hardware.Camera2;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using TELNORO.Common.Utilities;
using TELNORO.Style.Android.UIKit;
using TELNORO.Style.Android.UIKit.ContentTemplate;
using Java.Lang;
using Java.Util;
using Java.Util.Concurrent;
using InspectionAndroid.Controllers;


namespace InspectionAndroid.Activities
{
    [Activity(Theme = "@style/AppTheme", WindowSoftInputMode = SoftInput.StateHidden | SoftInput.AdjustPan, ConfigurationChanges = ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale | ConfigChanges.Touchscreen | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Navigation | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize | ConfigChanges.Density | ConfigChanges.LayoutDirection | ConfigChanges.ColorMode | ConfigChanges.FontScale)]
    public class SettingActivity : UIBaseNavigationActivity<SettingController, UITableContentTemplate, UITableContentTemplate.ITarget>, UITableContentTemplate.ITarget
    {
        public override void NotifyDataSetChanged()
        {
            ContentTemplate.NotifyDataSetChanged();
        }

        protected override void InitNavigation()
        {
            TitleText = "Settings";
        }

        /// <summary>
        /// One section per header; MenuList must have an entry for each header index, or
        /// RowsInSection fails.
        /// </summary>
        public int NumberOfSections() => Controller.MenuHeader.Length;

        public bool HasSectionHeader(int section) => true;

        public string TitleForHeader(int section) => Controller.MenuHeader[section];

        public int RowsInSection(int section) => Controller.MenuList[section].Count;

        public UITableViewStyle StyleForRow(int section, int position) => UITableViewStyle.Subtitle;

        public void OnViewHolderBinding(UITableHeaderViewHolder.UITableInputViewHolder view, int section, int position)
        {
            var holder = view.SubtitleViewHolder;
            var setting = Controller.MenuList[section][position];
            // The captured section and position are the indices this holder was bound with, so a
            // rebind for another row replaces the handler.
            holder.ItemClickHandler = p =>
            {
                Controller.ItemClicked(section, position);
            };
            holder.Text = setting.Title;
            holder.SubtitleText = setting.Description;
        }
    }
}
