/*
 * Makes a form text field that shows several lines in a fixed-height editor instead of one line.
 * It reuses FMEditText's holder setup, turns single-line mode off, sets the editor height to 150
 * dp and adds a touch listener so a focused editor keeps drag gestures from its parent.
 */
using System;
using Android.Content;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using TELNORO.Style.Android.UIKit;

namespace TELNORO.Style.Android.Form.Style
{
    public class FMEditTextLine : FMEditText
    {
        protected internal override int ViewTypeId => 22;

        protected internal override Type ViewType => typeof(UIFormEditTextLineViewHolder);

        public FMEditTextLine(string title, bool mandatory, int? length = null, params IFormValidatorListerner[] listerner) : base(title, mandatory, length, listerner)
        {
        }

        protected internal override UIFormDataViewHolder OnCreateViewHolder(RecyclerView view, int view_type)
        {
            return new UIFormEditTextLineViewHolder(view.Context);
        }

        public class UIFormEditTextLineViewHolder : UIFormEditTextViewHolder, View.IOnTouchListener
        {
            /// <summary>
            /// Converted to pixels once and applied after the base constraints, so it replaces the
            /// height they set.
            /// </summary>
            public static readonly int EditorHeight = 150.ToDp();

            public UIFormEditTextLineViewHolder(Context context) : base(context)
            {

            }

            protected override void InitLayout(Context context, ConstraintLayout view)
            {
                base.InitLayout(context, view);
                InputView.SetSingleLine(false);
            }

            protected override void InitConstraint()
            {
                base.InitConstraint();
                InputView.LayoutParameters.Height = EditorHeight;
            }

            protected override void InitEvent()
            {
                base.InitEvent();
                InputView.SetOnTouchListener(this);
            }

            /// <summary>
            /// While the editor has focus, its parent is asked not to intercept touches, so drags
            /// stay with the editor and its text can scroll. An Up event releases that request
            /// again. Returning false lets the editor handle the touch as usual.
            /// </summary>
            public bool OnTouch(View view, MotionEvent e)
            {
                if (view.IsFocused)
                {
                    view.Parent.RequestDisallowInterceptTouchEvent(true);
                }

                var action = e.ActionMasked;

                if (action == MotionEventActions.Up)
                {
                    view.Parent.RequestDisallowInterceptTouchEvent(false);
                }

                return false;
            }
        }
    }
}
