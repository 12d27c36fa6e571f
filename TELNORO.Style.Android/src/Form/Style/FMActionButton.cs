/*
 * Shows a form row of action buttons in one of two states: a single Submit button, or a row of
 * three buttons (Submit, Issue, Reject) shown after the first submit. FMActionButton is the form
 * item. Its nested UIFormButtonViewHolder builds the views and turns each button click into a
 * callback that carries the adapter position. OnBindViewHolder connects those callbacks to
 * InvokeValueChanged with a separate name per button, so the form can tell which button was
 * pressed. The item's IsSubmitView flag is pushed to the holder on bind and whenever
 * ShouldReloadViewHolder receives that change, and a Submit click also switches the holder itself
 * to the three-button row.
 */
namespace TELNORO.Style.Android.Form.Style
{
    using global::Android.Content;
    using global::Android.Framework.Core.Extension;
    using global::Android.Framework.Core.UIKit;
    using global::Android.Text;
    using global::Android.Util;
    using global::Android.Views;
    using global::Android.Widget;

    using System;
    using System.ComponentModel;

    using AndroidX.ConstraintLayout.Widget;
    using AndroidX.RecyclerView.Widget;

    using TELNORO.Style.Android.UIKit;

    using AndroidUtilities = global::Android.Framework.Core.Extension.AndroidUtilities;

    public class FMActionButton : FMData
    {
        private static readonly @Type _ViewType = typeof(UIFormButtonViewHolder);

        /// <summary>
        /// Chooses the state the row shows: true shows the single Submit button, false shows the
        /// three-button row.
        /// </summary>
        private bool _IsSubmitView;

        public bool IsSubmitView
        {
            get
            {
                return this._IsSubmitView;
            }
            set
            {
                // The assignment inside the argument stores the value before InvokeViewChanged
                // runs, so anything reached from that call that reads IsSubmitView already sees
                // the new value. The change is raised under the name IsSubmitView, which
                // ShouldReloadViewHolder matches.
                this.InvokeViewChanged(FormAction.System, nameof(this.IsSubmitView), this._IsSubmitView = value);
            }
        }

        protected internal override System.Type ViewType => _ViewType;

        public override FormStyle FormStyle => FormStyle.Functional;

        protected internal override int ViewTypeId => 0x00_00_00_3C;

        #region Constructor

        public FMActionButton(bool isSubmitView)
        {
            _IsSubmitView = isSubmitView;
        }
        #endregion

        protected internal override UIFormDataViewHolder OnCreateViewHolder(AndroidX.RecyclerView.Widget.RecyclerView view, int view_type)
        {
            return new UIFormButtonViewHolder(view.Context);
        }

        /// <summary>
        /// The holder may be recycled from another position, so every handler and flag is assigned
        /// again on each bind. Each button reports the adapter position under its own name: Submit
        /// as SubmitButtonClicked, and the three-button row as SubmitFinalButtonClicked,
        /// IssueButtonClicked and RejectButtonClicked.
        /// </summary>
        protected internal override void OnBindViewHolder(UIFormRecyclerView form_view, ViewGroup parent_view, UIFormDataViewHolder view, Size size, UIPadding margin)
        {
            UIFormButtonViewHolder uiformviewholder = (UIFormButtonViewHolder)view;
            uiformviewholder.IsSubmitView(_IsSubmitView);
            uiformviewholder.SubmitButtonClickedHandler = (o => this.InvokeValueChanged(context: FormAction.Input, value: o, name: "SubmitButtonClicked"));
            uiformviewholder.FirstViewButtonClickedHandler = (o => this.InvokeValueChanged(context: FormAction.Input, value: o, name: "SubmitFinalButtonClicked"));
            uiformviewholder.SecondViewButtonClickedHandler = (o => this.InvokeValueChanged(context: FormAction.Input, value: o, name: "IssueButtonClicked"));
            uiformviewholder.ThirdViewButtonClickedHandler = (o => this.InvokeValueChanged(context: FormAction.Input, value: o, name: "RejectButtonClicked"));
            uiformviewholder.GetItemViewTypeDelegate = (p => 61);
            uiformviewholder.OnViewHolderBindingDelegate = UIInputGroupViewHolder_OnViewHolderBindingDelegate;
            uiformviewholder.Enabled = this.Enabled;
        }

        /// <summary>
        /// Updates the bound holder in place for the two changes it knows, IsSubmitView and
        /// Enabled, and returns false so the row is not rebound. Any other context leaves the
        /// holder as it is.
        /// </summary>
        protected internal override bool ShouldReloadViewHolder(UIFormRecyclerView form_view, UIFormDataViewHolder view, FormViewContext context)
        {
            var hold = (UIFormButtonViewHolder)view;
            if (context == nameof(FMActionButton.IsSubmitView))
            {
                hold.IsSubmitView(_IsSubmitView);
            }

            if (context == nameof(FMActionButton.Enabled))
            {
                hold.Enabled = this.Enabled;
            }


            return false;
        }

        private void UIInputGroupViewHolder_OnViewHolderBindingDelegate(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder view, int position)
        {
            var padding = new UIPadding(0, 0, 0, 0);
            ((UIFormDataViewHolder)view).SetPadding(padding);
        }

        /// <summary>
        /// These three methods relay a collection's view, property and value events as this item's
        /// own events; a null property name is passed on as an empty string.
        /// </summary>
        public void _Collection_ViewChanged(FormViewContext context)
        {
            this.InvokeViewChanged(context);
        }

        public void _Collection_OnViewPropertyChanges(FMData item, PropertyChangedEventArgs e)
        {
            this.OnViewPropertyChanged(e.PropertyName ?? "");
        }

        public void _Collection_ValueChanged(FormCollection collection, FormValueContext context)
        {
            this.InvokeValueChanged(context);
        }

        public virtual void AddItem()
        {
            this.InvokeViewChanged(FormAction.Input, nameof(FMActionFilterGroup));
        }

        /// <summary>
        /// Owns the buttons but knows nothing of the form; it reports clicks only through the
        /// handler properties that FMActionButton assigns on each bind.
        /// </summary>
        public class UIFormButtonViewHolder : UIFormDataViewHolder
        {
            #region UIFormGroupViewHolderView
            private ConstraintLayout _ContentContainer;
            private UITextButton _SubmitButton;
            private UITripleView<UITextButton, UITextButton, UITextButton> _TripleButtons;
            #endregion

            #region Virtual Indexers, Properties and Delegates

            public virtual UIRecyclerViewAdapterGetItemViewTypeDelegate GetItemViewTypeDelegate { get; set; }

            public virtual UIRecyclerViewAdapterOnCreateViewHolderDelegate OnCreateViewHolderDelegate { get; set; }

            public virtual UIRecyclerViewAdapterOnBindViewHolderDelegate OnViewHolderBindingDelegate { get; set; }

            public virtual Action<int> SubmitButtonClickedHandler { get; set; }

            public virtual Action<int> FirstViewButtonClickedHandler { get; set; }

            public virtual Action<int> SecondViewButtonClickedHandler { get; set; }

            public virtual Action<int> ThirdViewButtonClickedHandler { get; set; }

            /// <summary>
            /// The getter reports only the Submit button's state, while the setter enables or
            /// disables all four buttons together.
            /// </summary>
            public override bool Enabled { get => _SubmitButton.Enabled; set { _SubmitButton.Enabled = value; _TripleButtons.FirstView.Enabled = value; _TripleButtons.SecondView.Enabled = value; _TripleButtons.ThirdView.Enabled = value; } }

            public static readonly int ItemSpacingX = AndroidUtilities.ToDp(10);

            public static readonly int ItemSpacingY = AndroidUtilities.ToDp(10);

            #endregion

            public static readonly int ChildSpacingY = AndroidUtilities.ToDp(10);

            #region Constructor
            public UIFormButtonViewHolder(Context context) : base(context)
            {
            }

            #endregion

            #region OnUIFormGroupViewHolderView

            /// <summary>
            /// Both the Submit button and the three-button row go into one container. The row
            /// starts Gone, which matches the single-button state until IsSubmitView(false) is
            /// called.
            /// </summary>
            protected override void InitLayout(Context context, ConstraintLayout view)
            {
                _ContentContainer = new ConstraintLayout(view.Context);
                _ContentContainer.SetMatchParent();

                _ContentContainer.SetBackgroundColor(UITheme.Color.Content.Background);
                _SubmitButton = UIThemeButton.ThemeRectangle(context, "Submit", UITheme.Color.Button.Title, UITheme.Color.Button.Background);
                _TripleButtons = UIThemeButton.ThemeTripleButtons(context, "Submit", "Issue", "Reject");
                _TripleButtons.Visibility = ViewStates.Gone;
                _ContentContainer.AddView(_SubmitButton, _TripleButtons);

                view.AddView(_ContentContainer);
            }

            /// <summary>
            /// The ids are assigned before the constraints because ConstraintLayout links views by
            /// id. The three-button row is placed below the Submit button; when Submit is Gone,
            /// ConstraintLayout collapses it and the row moves to the top.
            /// </summary>
            protected override void InitConstraint()
            {
                _ContentContainer.Id = 0x00_00_00_65;
                _SubmitButton.Id = 0x00_00_00_68;
                _TripleButtons.Id = 0x00_00_00_69;

                _SubmitButton.SetHeightWrapContent(0).LeftToLeft(_ContentContainer).TopToTop(_ContentContainer).RightToRight(_ContentContainer);

                _TripleButtons.SetHeightWrapContent(0).LeftToLeft(_ContentContainer).TopToBottom(_SubmitButton).RightToRight(_ContentContainer);
            }

            /// <summary>
            /// Each click checks AdapterPosition against -1, the RecyclerView value for a holder
            /// that is not bound to a position, so no handler receives an invalid index.
            /// </summary>
            protected override void InitEvent()
            {
                _SubmitButton.Click += _SubmitButton_Click;
                _TripleButtons.FirstView.Click += ((s, e) =>
                {
                    if (this.AdapterPosition != -1)
                    {
                        FirstViewButtonClickedHandler?.Invoke(this.AdapterPosition);
                    }
                });
                _TripleButtons.SecondView.Click += ((s, e) =>
                {
                    if (this.AdapterPosition != -1)
                    {
                        SecondViewButtonClickedHandler?.Invoke(this.AdapterPosition);
                    }
                });

                _TripleButtons.ThirdView.Click += ((s, e) =>
                {
                    if (this.AdapterPosition != -1)
                    {
                        ThirdViewButtonClickedHandler?.Invoke(this.AdapterPosition);
                    }
                });

            }

            /// <summary>
            /// After reporting the click, the holder switches itself to the three-button row. This
            /// leaves the item's _IsSubmitView untouched, so the next OnBindViewHolder shows
            /// whichever state the item then holds.
            /// </summary>
            private void _SubmitButton_Click(object sender, EventArgs e)
            {
                if (this.AdapterPosition != -1)
                {
                    SubmitButtonClickedHandler?.Invoke(this.AdapterPosition);
                    this.IsSubmitView(false);
                }
            }

            /// <summary>
            /// true shows only Submit and false shows only the three-button row, so exactly one of
            /// the two is visible after any call.
            /// </summary>
            public void IsSubmitView(bool value)
            {
                if (value)
                {
                    _SubmitButton.Visibility = ViewStates.Visible;
                    _TripleButtons.Visibility = ViewStates.Gone;
                }
                else
                {
                    _SubmitButton.Visibility = ViewStates.Gone;
                    _TripleButtons.Visibility = ViewStates.Visible;
                }
            }
            #endregion
        }



    }
}
