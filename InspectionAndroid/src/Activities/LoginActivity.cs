/*
 * Builds the login screen in code and hands the entered credentials to the controller. InitLayout
 * first builds the main container, with a background image, a version label and a centred scroll
 * view. It then appends the logo block and the input block to the scroll view's content column,
 * and finally applies the width rule for the current configuration. InitEvent uses the views
 * created there, so it must run after InitLayout; it sets texts and images and wires both buttons
 * to the controller.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using TELNORO.Style.Android.UIKit;
using System;
using TELNORO.Mobile.Inspection;
using Plugin.DeviceInfo;
using TELNORO.Style.Android;
using InspectionAndroid.Controllers;
using InspectionAndroid.Interfaces;

namespace InspectionAndroid.Activities
{
    /// <summary>
    /// Listing orientation, screen size and keyboard changes here makes Android keep this activity
    /// instance instead of recreating it, so the views built in InitLayout survive rotation and
    /// resizing.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", WindowSoftInputMode = SoftInput.AdjustPan | SoftInput.StateAlwaysHidden, ConfigurationChanges = ConfigChanges.ScreenLayout | ConfigChanges.Orientation | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize)]
    public class LoginActivity : UIBaseActivity<LoginController>, ILoginActivity
    {
        private ScrollView _MainScrollView;
        private RelativeLayout _MainContainer;
        private LinearLayout _ContentContainer;
        private LinearLayout _LogoContainer;
        private ImageView _BackgroundImage;
        private ImageView _LogoImage;
        private UITextLabel _VersionLabel;
        private UITextLabel _LogoLabel;
        private UITextLabel _AppLabel;
        private UITextLabel _TitleLabel;
        private UITextButton _RestoreBtn;
        private UITextButton _LoginBtn;
        private UIEditText _UserEditor;
        private UIEditText _PassEditor;
        private CheckBox _RememberMeCB;

        #region Public Property

        /// <summary>
        /// Reads and writes the user editor directly, so this property only works once
        /// InitInputContainer has created that editor.
        /// </summary>
        public string UserIdText
        {
            get => _UserEditor.Text;
            set => _UserEditor.Text = value;
        }

        public string PasswordText
        {
            get => _PassEditor.Text;
            set => _PassEditor.Text = value;
        }

        /// <summary>
        /// Mirrors the checkbox state; the login click passes this value to the controller.
        /// </summary>
        public bool RememberCredential
        {
            get => _RememberMeCB.Checked;
            set => _RememberMeCB.Checked = value;
        }
        #endregion
        public override bool ViewBackPressed()
        {
            // Back sends the whole task to the background rather than finishing the login screen.
            MoveTaskToBack(true);

            return false;
        }
        public override void ViewConfigurationChanged(Android.Content.Res.Configuration configuration)
        {
            // The form column is capped on wide screens. For example, a width of 600dp exceeds
            // 500, so the column is 380dp; a 360dp phone gets the full width, less the 35dp side
            // margins set in InitMainContainer.
            _ContentContainer.LayoutParameters.Width = configuration.ScreenWidthDp > 500 ? AndroidUtilities.ToDp(380) : ViewGroup.LayoutParams.MatchParent;
        }
        private void InitMainContainer()
        {
            _MainContainer = new RelativeLayout(Activity);
            _BackgroundImage = new ImageView(Activity);
            _VersionLabel = new UITextLabel(Activity);
            _MainScrollView = new ScrollView(Activity);
            _ContentContainer = new LinearLayout(Activity);

            _MainContainer.SetMatchParent();
            _MainContainer.SetForegroundGravity(GravityFlags.Center);

            _BackgroundImage.SetMatchParent<RelativeLayout.LayoutParams>();
            _BackgroundImage.SetScaleType(ImageView.ScaleType.CenterCrop);

            // Pins the small version text to the bottom-right corner of the screen, outside the
            // scrolling area.
            _VersionLabel.SetWrapContent<RelativeLayout.LayoutParams>().SetDpMargin(0, 0, 5, 5).AddRelativeRule(LayoutRules.AlignParentBottom).AddRelativeRule(LayoutRules.AlignParentRight);
            _VersionLabel.TextSize = 10;

            _ContentContainer.SetWidthMatchParentHeightWrapContent().SetOrientationVertical().SetDpMarginX(35).SetGravity(GravityFlags.Center);

            // The wrap-content height plus CenterInParent keeps a short form vertically centred,
            // while a tall form scrolls.
            _MainScrollView.SetWidthMatchParentHeightWrapContent<RelativeLayout.LayoutParams>().AddRelativeRule(LayoutRules.CenterInParent);
            _MainScrollView.VerticalScrollBarEnabled = false;
            _MainScrollView.AddView(_ContentContainer);

            // Children are added in drawing order, so the background goes first and renders
            // beneath the label and the form.
            _MainContainer.AddView(_BackgroundImage, _VersionLabel, _MainScrollView);

            ContentView.AddView(_MainContainer);
        }
        private void InitLogoContainer()
        {
            _LogoContainer = new LinearLayout(Activity);
            var iconContainer = new LinearLayout(Activity);
            var titleContainer = new LinearLayout(Activity);
            _LogoImage = new ImageView(Activity);
            _LogoLabel = new UITextLabel(Activity);
            _AppLabel = new UITextLabel(Activity);
            _TitleLabel = new UITextLabel(Activity);
            View logoDivider = new View(Activity);

            _LogoContainer.SetWrapContent().SetOrientationVertical().SetGravity(GravityFlags.CenterHorizontal);

            iconContainer.SetWidthMatchParentHeightWrapContent().SetGravity(GravityFlags.Bottom);
            // The logo is a fixed 115dp square, and the title block sits to its right in the
            // horizontal icon row.
            _LogoImage.SetDpLayoutParams(115, 115).SetImageResource(Resource.Drawable.ic_bH_logo);

            titleContainer.SetWrapContent().SetOrientationVertical().SetDpMarginLeft(10).SetGravity(GravityFlags.CenterHorizontal);
            // Single-line text with end ellipsis truncates long labels instead of wrapping them
            // and pushing the layout down.
            _LogoLabel.SetWrapContent().FontMontserratBold(45).SetSingleLine();
            _LogoLabel.SetTextColor(UITheme.Color.Theme);
            _LogoLabel.Ellipsize = TextUtils.TruncateAt.End;
            logoDivider.SetDpWidthMatchParent(1).SetDpMarginTop(2).SetBackgroundColor(UITheme.Color.Theme);
            _AppLabel.SetWrapContent().SetDpMarginTop(2).FontMontserratBold(21).SetSingleLine();
            _AppLabel.SetTextColor(UITheme.Color.Theme);
            _AppLabel.Ellipsize = TextUtils.TruncateAt.End;

            _TitleLabel.SetWidthMatchParentHeightWrapContent().SetDpMarginTop(20).FontMontserratExtraLight(18).SetSingleLine();
            _TitleLabel.SetTextColor(UITheme.Color.Theme);
            _TitleLabel.Gravity = GravityFlags.CenterHorizontal;
            _TitleLabel.Ellipsize = TextUtils.TruncateAt.End;

            // Stacks the large label, a 1dp divider and the app label vertically beside the logo
            // image.
            titleContainer.AddView(_LogoLabel, logoDivider, _AppLabel);
            iconContainer.AddView(_LogoImage, titleContainer);

            _LogoContainer.AddView(iconContainer, _TitleLabel);
            _ContentContainer.AddView(_LogoContainer);
        }
        private void InitInputContainer()
        {
            _UserEditor = UIThemeEditText.Textbox(Activity);
            _PassEditor = UIThemeEditText.Textbox(Activity);

            LinearLayout extraContainer = new LinearLayout(Activity);

            _RememberMeCB = new CheckBox(Activity);
            _RestoreBtn = UIThemeButton.TextHover(Activity, null, 14, Color.DarkGray, Typeface.Default);
            _LoginBtn = UIThemeButton.ThemeRectangle(Activity, "Login");

            _UserEditor.SetWidthMatchParentHeightWrapContent().SetDpMarginTop(60);
            // The user ID is typed in capitals, and keyboard suggestions are turned off.
            _UserEditor.InputType = InputTypes.ClassText | InputTypes.TextFlagCapCharacters | InputTypes.TextFlagNoSuggestions;
            _PassEditor.SetWidthMatchParentHeightWrapContent().SetDpMarginTop(30);
            // The password variation masks the typed characters.
            _PassEditor.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;

            extraContainer.SetWidthMatchParentHeightWrapContent().SetDpMarginTop(15);

            // Weight 1 makes the checkbox take all the remaining row width, which pushes the
            // restore button to the right edge. The negative margin offsets the checkbox's
            // built-in left padding.
            _RememberMeCB.SetWidthMatchParentHeightWrapContent<LinearLayout.LayoutParams>().SetDpMarginLeft(-4).SetLinearWeight(1);
            _RememberMeCB.FontDefault(14).SetSingleLine();
            _RememberMeCB.SetTextColor(AndroidColor.ToColorStateList(Color.DarkGray));
            _RememberMeCB.Ellipsize = TextUtils.TruncateAt.End;
            // Only the first character (span 0 to 1) is drawn with the icon font; the rest of the
            // text keeps the button's typeface.
            SpannableString privacyText = new SpannableString("\uF1DA  Database");
            privacyText.SetSpan(new UITypefaceSpan(AndroidTypeface.GetFont(Activity, UITheme.Font.FONT_AWESOME_PRO_LIGHT)), 0, 1, SpanTypes.ExclusiveInclusive);
            _RestoreBtn.SetWrapContent().SetDpMarginRight(4);
            _RestoreBtn.SetText(privacyText, TextView.BufferType.Spannable);

            _LoginBtn.SetWidthMatchParentHeightWrapContent().SetDpMarginTop(30);

            extraContainer.AddView(_RememberMeCB, _RestoreBtn);
            _ContentContainer.AddView(_UserEditor, _PassEditor, extraContainer, _LoginBtn);
        }

        protected override void InitLayout()
        {
            InitMainContainer();
            InitLogoContainer();
            InitInputContainer();

            // Applies the width rule once at startup, since later configuration changes reuse this
            // same view tree.
            ViewConfigurationChanged(Activity.Resources.Configuration);
        }
        protected override void InitEvent()
        {
            _BackgroundImage.SetImageResource(Resource.Drawable.login_bg_auto);
            _VersionLabel.Text = $"Version {AppSetting.APP_VERSION}";
            _LogoLabel.Text = "BASSnet";
            _AppLabel.Text = "Safety & Quality";
            _TitleLabel.Text = "Streamlining Maritime Operations";
            _UserEditor.Hint = "User ID";
            _PassEditor.Hint = "Password";
            _RememberMeCB.Text = "Remember Me";
            // The restore button and the login button both delegate entirely to the controller;
            // the view holds no login logic.
            _RestoreBtn.Click += (s, e) => {
                Controller.PresentRestoreDatabase();
            };
            _LoginBtn.Click += (s, e) => {
                Controller.Login(UserIdText, PasswordText, RememberCredential, true);
            };
        }
    }
}
