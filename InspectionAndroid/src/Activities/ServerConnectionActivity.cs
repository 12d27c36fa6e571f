/*
 * Edits two HTTP addresses, the service URL and the authentication URL, in a three-section table.
 * Each address is held as an HTTPS flag plus the rest of the text, in parallel arrays indexed 0
 * and 1. The section index doubles as that array index. The table binds a toggle, a textbox and a
 * Test button for each address, and a final section holds a single Synchronize button. The
 * controller reads and writes the full URLs through UriText and AuthUriText, and the submit bar
 * button and the row buttons forward to controller actions.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using Android.Hardware.Camera2;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using TELNORO.Common.Utilities;
using TELNORO.Common.Utilities.Extension;
using TELNORO.Mobile.Infrastructure;
using TELNORO.Style.Android.UIKit;
using TELNORO.Style.Android.UIKit.ContentTemplate;
using Java.Lang;
using Java.Util;
using Java.Util.Concurrent;
using InspectionAndroid.Controllers;
using InspectionAndroid.Interfaces;

namespace InspectionAndroid.Activities
{
    [Activity(Theme = "@style/AppTheme", WindowSoftInputMode = SoftInput.StateHidden | SoftInput.AdjustPan, ConfigurationChanges = ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale | ConfigChanges.Touchscreen | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Navigation | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize | ConfigChanges.Density | ConfigChanges.LayoutDirection | ConfigChanges.ColorMode | ConfigChanges.FontScale)]
    public class ServerConnectionActivity : UIBaseNavigationActivity<ServerConnectionController, UITableContentTemplate, UITableContentTemplate.ITarget>, UITableContentTemplate.ITarget, IServerConnectionActivity
    {
        private UITextButton _SubmitNavBtn;

        /// <summary>
        /// Index 0 holds the service URL and index 1 the authentication URL; true in the flag array
        /// means HTTPS.
        /// </summary>
        private bool[] _UriSchemaInput = new bool[2];
        private string[] _UriInput = new string[2];

        public string UriText
        {
            get => GetUriText(0);
            set => SetUriText(0, value);
        }

        public string AuthUriText
        {
            get => GetUriText(1);
            set => SetUriText(1, value);
        }

        /// <summary>
        /// A blank entry reads as null; otherwise the protocol chosen by the toggle is put back in
        /// front of the stored text.
        /// </summary>
        private string GetUriText(int position) => _UriInput[position].IsNullOrWhiteSpace() ? null : TELNORO.Mobile.Infrastructure.Utilities.GetHttpProtocol(_UriSchemaInput[position]) + _UriInput[position];

        /// <summary>
        /// A value that IsHttpUri rejects clears both the flag and the text. A valid one is split
        /// into its secure flag and the TrimHttpUri result. The toggle row (0) and textbox row (1)
        /// of the matching section are then refreshed so they show the new values.
        /// </summary>
        private void SetUriText(int position, string value)
        {
            if (!TELNORO.Mobile.Infrastructure.Utilities.IsHttpUri(value))
            {
                _UriSchemaInput[position] = false;
                _UriInput[position] = null;
            }
            else
            {
                _UriSchemaInput[position] = TELNORO.Mobile.Infrastructure.Utilities.IsSecureHttpProtocol(value);
                _UriInput[position] = TELNORO.Mobile.Infrastructure.Utilities.TrimHttpUri(value);
            }

            ContentTemplate.NotifyItemChanged(position, 0);
            ContentTemplate.NotifyItemChanged(position, 1);
        }

        protected override void InitNavigation()
        {
            TitleText = "Server Connection";
            _SubmitNavBtn = AddRightBarItem("\uF00C");
        }

        protected override void InitLayout() => (Activity as UIActivity).ModalStyle = UIModalStyle.FullScreen;

        protected override void InitEvent()
        {
            _SubmitNavBtn.Click += (s, e) =>
            {
                Controller.Submit();
            };
        }

        public int NumberOfSections() => 3;

        public bool HasSectionHeader(int section) => true;

        /// <summary>
        /// Section 2 has no title even though HasSectionHeader returns true for it.
        /// </summary>
        public string TitleForHeader(int section) => section == 2 ? null : section == 0 ? "Server Url" : "Authentication Server Url";

        public int RowsInSection(int section) => section == 2 ? 1 : 3;

        /// <summary>
        /// Sections 0 and 1 show a toggle, then a textbox, then a button; every row in section 2 is
        /// a button.
        /// </summary>
        public UITableViewStyle StyleForRow(int section, int position) => section == 2 ? UITableViewStyle.Button : position == 0 ? UITableViewStyle.Toggle : position == 1 ? UITableViewStyle.Textbox : UITableViewStyle.Button;

        public void OnViewHolderBinding(UITableHeaderViewHolder.UITableInputViewHolder view, int section, int position)
        {
            if (view.TableViewStyle == UITableViewStyle.Toggle)
            {
                var holder = view.ToggleViewHolder;
                // The handlers write straight into the arrays, so what the user enters is read
                // back later by GetUriText with no extra save step.
                holder.CheckedChangedHandler = (p, v) =>
                {
                    _UriSchemaInput[section] = v;
                };
                holder.Text = "HTTPS";
                holder.Checked = _UriSchemaInput[section];
            }
            else if (view.TableViewStyle == UITableViewStyle.Textbox)
            {
                var holder = view.TextboxViewHolder;
                holder.TextChangedHandler = (p, v) =>
                {
                    _UriInput[section] = v;
                };

                holder.InputType = InputTypes.ClassText | InputTypes.TextFlagNoSuggestions;
                holder.Text = _UriInput[section];
            }
            else
            {
                var holder = view.ButtonViewHolder;
                holder.ItemClickHandler = p =>
                {
                    ItemClicked(section);
                };

                // The same button style serves both actions: Test for the two URL sections and
                // Synchronize for the last one.
                holder.Text = section == 2 ? "Synchronize" : "Test";
            }
        }

        /// <summary>
        /// Section 0 tests the service URL, section 1 tests the authentication URL, and any other
        /// section runs synchronization.
        /// </summary>
        private void ItemClicked(int section)
        {
            if (section == 0) Controller.TestServiceConnection();
            else if (section == 1) Controller.TestAuthConnection();
            else Controller.Synchronize();
        }
    }
}
