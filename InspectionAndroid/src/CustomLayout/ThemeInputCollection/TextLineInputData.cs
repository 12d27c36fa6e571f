using Android.Content;
using Android.Framework.Core.Extension;
using Android.Views;
using AndroidX.ConstraintLayout.Widget;

namespace InspectionAndroid.CustomLayout.ThemeInputCollection
{
    /// <summary>
    /// Multi-line text entry item: a text input whose box is a fixed-height editor that wraps and
    /// scrolls its own text.
    /// </summary>
    public class TextLineInputData : TextInputData
    {
        public override int ItemTypeId => 11;

        public TextLineInputData(string title, int? length = null)
            : base(title, length)
        {
        }

        public TextLineInputData(string title, bool mandatory, int? length = null)
            : base(title, mandatory, length)
        {
        }

        public override UIInputViewHolder OnCreateViewHolder(ViewGroup view)
        {
            return new UITextLineInputViewHolder(view.Context);
        }

        public class UITextLineInputViewHolder : UITextInputViewHolder, View.IOnTouchListener
        {
            public static readonly int EditorHeight = AndroidUtilities.ToDp(150);

            public UITextLineInputViewHolder(Context context)
                : base(context)
            {

            }

            protected override void InitLayout(Context context, ConstraintLayout view)
            {
                base.InitLayout(context, view);
                // Set after the base layout, which makes the editor single-line.
                InputView.SetSingleLine(false);
            }

            protected override void InitConstraint()
            {
                base.InitConstraint();
                // Set after the base constraints, which give the editor a wrap-content height.
                InputView.LayoutParameters.Height = EditorHeight;
            }

            protected override void InitEvent()
            {
                base.InitEvent();
                InputView.SetOnTouchListener(this);
            }

            /// <summary>
            /// While the editor has focus the list may not take its touches, so a drag scrolls the
            /// text instead of the form; lifting the finger gives them back. Returning false leaves
            /// the editor's own touch handling in place.
            /// </summary>
            public bool OnTouch(View view, MotionEvent e)
            {
                if (view.IsFocused)
                {
                    view.Parent.RequestDisallowInterceptTouchEvent(true);
                }

                if (e.ActionMasked == MotionEventActions.Up)
                {
                    view.Parent.RequestDisallowInterceptTouchEvent(false);
                }

                return false;
            }
        }
    }
}
