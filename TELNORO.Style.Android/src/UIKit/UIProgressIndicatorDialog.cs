/*
 * Shows a modal loading overlay inside a UIActivity: a logo, a message with a white spinner beside
 * it, and an optional button underneath. The layout is built once in the constructor. Each Show
 * overload only toggles the button and sets the message before going through Show(), which first
 * hides any current display and records the focused view. Hide clears the button's click listener,
 * so the button overload attaches its listener only after calling Show().
 */
using System;
using Android.Content;
using Android.Widget;
using Android.Content.PM;
using Android.Graphics;
using Android.Views;
using Android.App;
using AndroidX.Core.Content.Resources;
using Android.Framework.Core.UIKit;
using Android.Framework.Core.Application;
using Android.Framework.Core.Extension;

namespace TELNORO.Style.Android.UIKit
{
    public class UIProgressIndicatorDialog : UIActivityDialog
    {
        /// <summary>
        /// Converted to pixels once, when the type is initialised, and used for both the logo's
        /// width and height.
        /// </summary>
        public static readonly int LogoSize = 125.ToDp();

        public static readonly int ProgressBarSize = 30.ToDp();

        /// <summary>
        /// Read only by InitLayout, so it must be set before a dialog is constructed; changing it
        /// later leaves existing dialogs showing the old image.
        /// </summary>
        public static int LogoImageResourceId { get; set; }

        private View _ViewFocusWhenHiding;

        public override View ViewFocusWhenHiding => _ViewFocusWhenHiding;

        private LinearLayout _MainContainer;

        private LinearLayout _ContentContainer;

        private ImageView _LogoImage;

        private UITextLabel _MessageLabel;

        private UITextButton _InputBtn;

        private ProgressBar _ProgressBar;

        public string Message
        {
            get => _MessageLabel.Text;
            // The assignment is posted through RunOnUiThread, so callers on a background thread
            // can use it; the getter reads the label directly.
            set
            {
                base.Activity.RunOnUiThread(() =>
                {
                    _MessageLabel.Text = value;
                });
            }
        }

        public UIProgressIndicatorDialog(UIActivity activity) : base(activity)
        {
            InitLayout();
        }

        protected virtual void InitLayout()
        {
            _MainContainer = new LinearLayout(Context);
            _ContentContainer = new LinearLayout(Context);
            _LogoImage = new ImageView(Context);
            _MessageLabel = new UITextLabel(Context);
            _ProgressBar = new ProgressBar(Context);
            // Created with a "Cancel" label; the button overload of Show replaces the text on each
            // call.
            _InputBtn = UIThemeButton.TextHover(Context, "Cancel", 16, Color.White, ResourcesCompat.GetFont(Context, UITheme.Font.DEFAULT));

            _MainContainer.SetWrapContent<FrameLayout.LayoutParams>();
            _MainContainer.SetFrameGravity(GravityFlags.Center);
            _MainContainer.SetOrientationVertical();
            _MainContainer.SetGravity(GravityFlags.CenterHorizontal);

            _LogoImage.SetLayoutParams(LogoSize, LogoSize);
            _LogoImage.SetImageResource(LogoImageResourceId);

            _ContentContainer.SetWrapContent();
            _ContentContainer.SetGravity(GravityFlags.CenterVertical);

            _MessageLabel.SetWrapContent();
            _MessageLabel.FontDefault(18);
            _MessageLabel.SetTextColor(Color.White);
            _MessageLabel.Text = "Loading...";

            _ProgressBar.SetLayoutParams(ProgressBarSize, ProgressBarSize);
            _ProgressBar.SetDpMarginLeft(2);
            // Tints the indeterminate spinner drawable white to match the white message text.
            _ProgressBar.IndeterminateDrawable.SetColorFilter(Color.White, PorterDuff.Mode.SrcAtop);

            _InputBtn.SetWrapContent();
            _InputBtn.SetDpMarginTop(20);
            
            // The message and spinner sit side by side in the content row, which is stacked
            // between the logo and the button.
            _ContentContainer.AddView(_MessageLabel, _ProgressBar);
            _MainContainer.AddView(_LogoImage, _ContentContainer, _InputBtn);
            this.AddView(_MainContainer);
        }

        /// <summary>
        /// Returns false for every back press, whatever the dialog is showing.
        /// </summary>
        public override bool ViewBackPressed()
        {
            return false;
        }

        public override void Show()
        {
            // Calling Hide first lets Show run again while already visible, and clears any button
            // listener left from an earlier call.
            Hide();
            // Captured before the overlay appears, so ViewFocusWhenHiding reports the view that
            // held focus beforehand, or null if nothing had focus.
            _ViewFocusWhenHiding = base.Activity.CurrentFocus;
            base.Show();
        }

        public virtual void Show(string message)
        {
            _InputBtn.Visibility = ViewStates.Gone;
            Message = message;
            Show();
        }

        public virtual void ShowLoading()
        {
            Show("Loading...");
        }

        public virtual void Show(string message, string btn_text, Action action)
        {
            _InputBtn.Visibility = ViewStates.Visible;
            Message = message;
            _InputBtn.Text = btn_text;
            Show();
            // Must come after Show(), because Show() calls Hide(), which sets the listener to
            // null.
            _InputBtn.SetOnClickListener(new UIClickListener(x => action?.Invoke()));
        }

        public virtual void ShowCancel(string message, Action action)
        {
            Show(message, "Cancel", action);
        }

        public override void Hide()
        {
            // Dropping the listener keeps an action from an earlier Show from running when the
            // dialog is reused with a different button.
            _InputBtn.SetOnClickListener(null);
            base.Hide();
        }
    }
}
