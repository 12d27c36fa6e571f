using Android.App;
using Android.Framework.Core.Extension;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace Android.Framework.Core.UIKit
{
    /// <summary>
    /// An overlay drawn over the whole screen of an activity: Show adds it on top of the root
    /// view of the activity that owns the window, Hide removes it. While it is shown the
    /// activity's back press goes to <see cref="ViewBackPressed"/>.
    /// </summary>
    public class UIActivityDialog : FrameLayout
    {
        private readonly UIActivity _UIActivity;

        /// <summary>
        /// The screen that opened the dialog
        /// </summary>
        public UIActivity UIActivity => _UIActivity;

        /// <summary>
        /// The activity that owns the window
        /// </summary>
        public Activity Activity => _UIActivity.Activity;

        /// <summary>
        /// The view that gets the focus back when the dialog hides; none by default
        /// </summary>
        public virtual View ViewFocusWhenHiding => null;

        public UIActivityDialog(UIActivity activity)
            : base(activity.Activity)
        {
            _UIActivity = activity;

            this.SetMatchParent();
            // Dims the screen behind the content and keeps touches from reaching it.
            SetBackgroundColor(new Color(0, 0, 0, 160));
            Clickable = true;
        }

        /// <summary>
        /// Does nothing while the dialog is already shown.
        /// </summary>
        public virtual void Show()
        {
            if (Parent != null)
                return;

            ((Activity as UIActivity ?? _UIActivity).View as ViewGroup)?.AddView(this);
        }

        /// <summary>
        /// Does nothing while the dialog is hidden.
        /// </summary>
        public virtual void Hide()
        {
            if (Parent == null)
                return;

            this.RemoveFromSuperview();
            ViewFocusWhenHiding?.RequestFocus();
        }

        /// <summary>
        /// Returns true to let the back press hide the dialog.
        /// </summary>
        public virtual bool ViewBackPressed() => true;
    }
}
