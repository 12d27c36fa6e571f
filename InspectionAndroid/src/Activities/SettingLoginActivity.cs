/*
 * Shows a login form as a two-section table: section 0 is the user id and section 1 is the
 * password, each with one textbox row. The typed text and the enabled flags live in two-element
 * arrays indexed by section. Each public property writes its array slot and then has the template
 * rebind that section's row, and binding reads the values back from the arrays. The submit button
 * in the navigation bar hands off to Controller.Submit.
 */
using Android.App;
using Android.Content.PM;
using Android.Text;
using Android.Views;
using TELNORO.Style.Android.UIKit;
using TELNORO.Style.Android.UIKit.ContentTemplate;
using InspectionAndroid.Controllers;
using InspectionAndroid.Interfaces;

namespace InspectionAndroid.Activities
{
    [Activity(Theme = "@style/AppTheme",ConfigurationChanges = ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale | ConfigChanges.Touchscreen | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Navigation | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize | ConfigChanges.Density | ConfigChanges.LayoutDirection | ConfigChanges.ColorMode | ConfigChanges.FontScale, WindowSoftInputMode = SoftInput.StateHidden | SoftInput.AdjustPan )]
    public class SettingLoginActivity : UIBaseNavigationActivity<SettingLoginController,UITableContentTemplate,UITableContentTemplate.ITarget>,UITableContentTemplate.ITarget,ISettingLoginActivity
    {
        private UITextButton _SubmitNavBtn;

        /// <summary>
        /// Slot 0 is the user id and slot 1 the password. Both start null.
        /// </summary>
        private string[] _CredentialInput = new string[2];
        public string UserIdText
        {
            get => _CredentialInput[0];
            // The array slot is written while the argument is being evaluated, so it already holds
            // the new value when the row rebinds.
            set => SetInputValue(0,_CredentialInput[0] = value);
        }
        public string PasswordText
        {
            get => _CredentialInput[1];
            set => SetInputValue(1,_CredentialInput[1] = value);
        }
        
        /// <summary>
        /// Both inputs start enabled. A setter that disables one rebinds only that section's row.
        /// </summary>
        private bool[] _EnabledInput = new bool[] { true, true };
        
        public bool UserIdEnabled
        {
            get => _EnabledInput[0];
            set => SetInputValue(0,_EnabledInput[0] = value);
        }
        
        public bool PasswordEnabled
        {
            get => _EnabledInput[1];
            set => SetInputValue(1,_EnabledInput[1] = value);
        }

        /// <summary>
        /// Refreshes the given section's row so the input view rebinds from the backing arrays. The
        /// value argument is not read.
        /// </summary>
        private void SetInputValue(int section,object value)
        {
            ContentTemplate.NotifyItemChanged(section, 0);
        }
        
        protected override void InitNavigation()
        {
            TitleText = "Login";
            _SubmitNavBtn = AddRightBarItem("\xf00c");
        }

        protected override void InitLayout()
        {
            (Activity as Android.Framework.Core.UIKit.UIActivity).ModalStyle = Android.Framework.Core.UIKit.UIModalStyle.ModalFullscreenKeyboardOverlay;
        }

        protected override void InitEvent()
        {
            _SubmitNavBtn.Click += (s,e) => Controller.Submit();
        }
        
        /// <summary>
        /// Must stay at 2, because the section number is used directly to index both backing
        /// arrays.
        /// </summary>
        public int NumberOfSections() => 2;

        public bool HasSectionHeader(int section) => true;

        /// <summary>
        /// Any section other than 0 is labelled as the password.
        /// </summary>
        public string TitleForHeader(int section) => section == 0 ? "User Id" : "Password";

        public int RowsInSection(int section) => 1;

        public UITableViewStyle StyleForRow(int section, int position) => UITableViewStyle.Textbox;

        public void OnViewHolderBinding(UITableHeaderViewHolder.UITableInputViewHolder view, int section, int position)
        {
            var inputViewHolder = view.TextboxViewHolder;
            // Typing writes straight into the array without notifying the template, so the row is
            // not rebound while the user types. The lambda captures the section index the row was
            // bound with.
            inputViewHolder.TextChangedHandler = (p,v) => _CredentialInput[section] = v;
            inputViewHolder.Text = _CredentialInput[section];
            // The user id field capitalises characters and turns off suggestions. The password
            // field masks its text.
            inputViewHolder.InputType = section == 0 ? InputTypes.ClassText | InputTypes.TextFlagCapCharacters | InputTypes.TextFlagNoSuggestions : InputTypes.ClassText | InputTypes.TextVariationPassword;
            // Enabled is reapplied on every bind, so a disabled field stays disabled after the row
            // is recycled.
            inputViewHolder.Enabled = _EnabledInput[section];
        }
    }
}
