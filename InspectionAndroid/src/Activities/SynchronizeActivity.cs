/*
 * Shows a modal progress dialog for a synchronization run. It has a status line, an animated GIF
 * indicator, stage and task progress bars with count labels, and Cancel and Close buttons. The
 * controller updates it through the ISynchronizeActivity properties. HasError moves it into an
 * error state: Close appears, the status turns red and the indicator stops. Back presses and modal
 * closing are turned off, and Close finishes the activity directly.
 */
using Android.App;
using Android.Content.PM;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using TELNORO.Style.Android;
using TELNORO.Style.Android.UIKit;
using Felipecsl.GifImageViewLibrary;
using InspectionAndroid.Controllers;
using InspectionAndroid.Interfaces;

namespace InspectionAndroid.Activities
{
    [Activity(Theme = "@style/AppTheme", ConfigurationChanges = ConfigChanges.Mcc | ConfigChanges.Mnc | ConfigChanges.Locale | ConfigChanges.Touchscreen | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Navigation | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize | ConfigChanges.Density | ConfigChanges.LayoutDirection | ConfigChanges.ColorMode | ConfigChanges.FontScale, WindowSoftInputMode = SoftInput.StateHidden | SoftInput.AdjustPan)]
    public class SynchronizeActivity : UIBaseActivity<SynchronizeController>, ISynchronizeActivity
    {
        private LinearLayout _CancelBtnContainer;
        private LinearLayout _CloseBtnContainer;

        /// <summary>
        /// Determinate bars that keep ProgressBar's default maximum of 100, so progress values act
        /// as percentages.
        /// </summary>
        private ProgressBar _StageBar;
        private ProgressBar _TaskBar;

        private UITextLabel _StatusLabel;
        private UITextLabel _StageLabel;
        private UITextLabel _TaskLabel;
        
        private UITextButton _CancelBtn;
        private UITextButton _CloseBtn;

        private GifImageView _IndicatorView;
        
        public string StatusText
        {
            get => _StatusLabel.Text;
            set => _StatusLabel.Text = value;
        }
        
        public string StageText
        {
            get => _StageLabel.Text;
            set => _StageLabel.Text = value;
        }

        public double StageProgress
        {
            get => _StageBar.Progress;
            // The cast truncates, so 42.9 is shown as 42, and reading it back returns the
            // truncated int.
            set => _StageBar.Progress = (int) value;
        }

        public string TaskText
        {
            get => _TaskLabel.Text;
            set => _TaskLabel.Text = value;
        }

        public double TaskProgress
        {
            get => _TaskBar.Progress;
            set => _TaskBar.Progress = (int) value;
        }

        /// <summary>
        /// Gone removes the Cancel row from the layout entirely, so the dialog shrinks when
        /// cancelling is not offered.
        /// </summary>
        public bool HasCancel
        {
            get => _CancelBtnContainer.Visibility == ViewStates.Visible;
            set => _CancelBtnContainer.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
        }
        
        public bool HasError
        {
            get => _CloseBtnContainer.Visibility == ViewStates.Visible;
            // Setting HasError to false hides Close and restores the theme colour, but it does not
            // restart the indicator. Start or ViewStart does that.
            set
            {
                _CloseBtnContainer.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
                _StatusLabel.SetTextColor(value ? Color.Red.ToColorStateList() : UITheme.Color.Theme.ToColorStateList());
                if (value)
                    _IndicatorView.StopAnimation();
            }
        }
        
        public SynchronizeActivity()
        {
            // Set in the constructor so that modal closing is already blocked before any layout is
            // built.
            PreventModalClose = true;
        }

        /// <summary>
        /// Back presses are answered with false, and nothing here reacts to them.
        /// </summary>
        public override bool ViewBackPressed() => false;

        public override void ViewStart()
        {
            // Resumes the animation when the screen returns, unless a failure is showing, so a
            // stopped sync does not look busy.
            if(!HasError)
                _IndicatorView.StartAnimation();
        }

        /// <summary>
        /// Stops the GIF while the screen is not visible.
        /// </summary>
        public override void ViewStop() => _IndicatorView.StopAnimation();
        
        /// <summary>
        /// Lets the controller restart the indicator, for example after it clears HasError.
        /// </summary>
        public void Start() => _IndicatorView.StartAnimation();

        private void InitProgressContainer()
        {
            var progressContainer =  new LinearLayout(Activity);
            var body =  new LinearLayout(Activity);
            var progressContent =  new LinearLayout(Activity);
            var stageContainer =  new LinearLayout(Activity);
            var taskContainer =  new LinearLayout(Activity);
            _IndicatorView =  new GifImageView(Activity);
            _StatusLabel =  new UITextLabel(Activity);
            _CancelBtnContainer =  new LinearLayout(Activity);
            _CloseBtnContainer =  new LinearLayout(Activity);
            // The horizontal style is needed for a determinate bar; without it ProgressBar draws
            // an indeterminate spinner.
            _StageBar =  new ProgressBar(Activity, null, Android.Resource.Attribute.ProgressBarStyleHorizontal);
            _TaskBar =  new ProgressBar(Activity,null,Android.Resource.Attribute.ProgressBarStyleHorizontal);
            _StageLabel =  new UITextLabel(Activity);
            _TaskLabel =  new UITextLabel(Activity);
            
            _CancelBtn =  UIThemeButton.TextHover(Activity, "Cancel", 18, Color.DarkGray, Typeface.Default);
            _CloseBtn =  UIThemeButton.TextHover(Activity, "Close", 18, Color.DarkGray, Typeface.Default);
            
            progressContainer.SetOrientationVertical();
            progressContainer.SetDpPadding(30, 30, 30, 30);
            
            _StatusLabel.SetWidthMatchParentHeightWrapContent();
            _StatusLabel.FontDefault(text_size: 18);
            _StatusLabel.SetTextColor(UITheme.Color.Theme);
            _StatusLabel.Gravity = GravityFlags.CenterHorizontal;
            
            body.SetWidthMatchParentHeightWrapContent();
            body.SetDpMarginTop(30);
            _IndicatorView.SetDpLayoutParams(45, 45);
            // Loads the bytes of the load_icon drawable into the GIF view.
            _IndicatorView.SetBytes(AndroidBitmap.ToByteFromResource(Resources, Resource.Drawable.load_icon));
            
            progressContent.SetWidthMatchParentHeightWrapContent();
            progressContent.SetOrientationVertical();
            progressContent.SetDpMarginLeft(25);
            
            stageContainer.SetWidthMatchParentHeightWrapContent();
            stageContainer.SetOrientationVertical();
            _StageBar.SetWidthMatchParentHeightWrapContent();
            _StageLabel.SetWidthMatchParentHeightWrapContent();
            _StageLabel.FontDefault(text_size: 14);
            _StageLabel.Gravity = GravityFlags.Right;
            // Views are added in order, so each bar sits above its right-aligned count label.
            stageContainer.AddView(_StageBar, _StageLabel);
            
            taskContainer.SetWidthMatchParentHeightWrapContent();
            taskContainer.SetOrientationVertical();
            taskContainer.SetDpMarginTop(15);
            _TaskBar.SetWidthMatchParentHeightWrapContent();
            _TaskLabel.SetWidthMatchParentHeightWrapContent();
            _TaskLabel.FontDefault(text_size: 14);
            _TaskLabel.Gravity = GravityFlags.Right;
            taskContainer.AddView(_TaskBar, _TaskLabel);
            
            progressContent.AddView(stageContainer,taskContainer);
            // LinearLayout's default orientation is horizontal, so the indicator sits to the left
            // and the bars to its right, 25dp apart.
            body.AddView(_IndicatorView, progressContent);

            _CancelBtnContainer.SetWidthMatchParentHeightWrapContent();
            _CancelBtnContainer.SetDpMarginTop(20);
            _CancelBtnContainer.SetGravity(GravityFlags.Right);
            _CancelBtn.SetWrapContent();
            _CancelBtnContainer.AddView(_CancelBtn);

            _CloseBtnContainer.SetWidthMatchParentHeightWrapContent();
            _CloseBtnContainer.SetDpMarginTop(20);
            _CloseBtnContainer.SetGravity(GravityFlags.Right);
            _CloseBtn.SetWrapContent();
            _CloseBtnContainer.AddView(_CloseBtn);

            // The order sets the vertical stack: status, then indicator and bars, then the Cancel
            // row, then the Close row.
            progressContainer.AddView(_StatusLabel, body, _CancelBtnContainer, _CloseBtnContainer);
            ContentView.AddView(progressContainer);
            // The animation begins as soon as the views exist; ViewStart starts it again when the
            // screen is shown.
            _IndicatorView.StartAnimation();
        }

        protected override void InitLayout()
        {
            // The modal style is set before the views are built.
            ModalStyle = UIModalStyle.ModalCenteredOverlay;;
            InitProgressContainer();
        }

        protected override void InitEvent()
        {
            _StatusLabel.Text = "Synchronizing";
            // Placeholder counts stay here until the controller supplies real ones.
            _StageLabel.Text = "0/0";
            _TaskLabel.Text = "0/0";
            // Close starts hidden and appears only through HasError; the Cancel row is visible
            // until HasCancel hides it.
            _CloseBtnContainer.Visibility = ViewStates.Gone;
            
            _CancelBtn.Click += (s,e) => Controller.Cancel();
            // Close finishes the activity directly and does not go through the controller.
            _CloseBtn.Click += (s,e) => Finish();
        }
    }
}
