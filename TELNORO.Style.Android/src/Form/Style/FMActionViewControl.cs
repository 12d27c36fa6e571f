/*
 * Defines a form field for a single action or control entry, shown as a card in a
 * RecyclerView-based form. The card holds an editable title, an attachment count, an Applied / N/A
 * toggle pair, a comment box and a row of camera, browse and delete buttons. The outer class owns
 * the data (`ControlItemsList`), validation and prompt state. The nested view holder owns the
 * widgets and reports user edits back by adapter position. `OnBindViewHolder` wires the holder's
 * handler properties to the outer class's change methods, and those methods update
 * `ControlItemsList`, revalidate and raise value-changed events. `ShouldReloadViewHolder` pushes
 * single named changes back into a holder that is already bound.
 */
using System;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Text;
using Android.Views;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using Java.IO;
using TELNORO.Common.Utilities;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using AndroidX.ConstraintLayout.Widget;
using TELNORO.Style.Android.UIKit;
using AndroidX.CardView.Widget;

namespace TELNORO.Style.Android.Form.Style
{
    /// <summary>
    /// A form data item whose state sits in `ControlItemsList`; `ViewTypeId` 21 and `ViewType` tell
    /// the form which holder class renders it.
    /// </summary>
    public class FMActionViewControl: FMData
    {
        /// <summary>
        /// A recyclable holder that can be rebound to different items, so every callback reads
        /// `AdapterPosition` at event time rather than caching a position.
        /// </summary>
        public class UIFormActionViewControlViewHolder : FMData.UIFormDataViewHolder
        {
            public static readonly int ItemSpacingX = AndroidUtilities.ToDp(10);
            public static readonly int ItemSpacingY = AndroidUtilities.ToDp(12);
            public static readonly Color ContentTextColor = UITheme.Color.Content.Cell.Text;
            public static readonly int TitleSpacing = AndroidUtilities.ToDp(16);
            public static readonly int PromptMessageSpacing = AndroidUtilities.ToDp(5);
            public static readonly int TextboxBorderWidth = AndroidUtilities.ToDp(2);
            public static readonly ColorStateList TextboxBorderColor = UITheme.Color.EditText.Textbox.Border.ToColorStateList();
            public static readonly ColorStateList DangerColor = UITheme.Color.Danger.ToColorStateList();
            public static readonly int PaddingX = AndroidUtilities.ToDp(16);
            public static readonly int PaddingY = AndroidUtilities.ToDp(18);
            public static readonly int CardCornerRadius = AndroidUtilities.ToDp(3);
            public const int ContentTextSize = 14;



            UIEditText _DescriptionLabel;
            UIDoubleView<UITextButton, UITextButton> _toggleBtn;
            UIDoubleView<UITextLabel, UITextLabel> _AttachmentView;
            UIEditText _CommentsEditText;
            ConstraintLayout  _ImageContainer;
            UITextButton _CameraBtn;
            UITextButton _BrowseBtn;
            UITextButton _DeleteBtn;
            UITextLabel _TitleLabel;
            UITextLabel _MessageLabel;
            /// <summary>
            /// Filled through the `out` parameter when the comment box background is built in
            /// `InitLayout`, keeping a reference to that border drawable.
            /// </summary>
            GradientDrawable _EditorBackground;
            ConstraintLayout _MainContainer;
            UICardView _CardContainer;
            public virtual string TitleText => _TitleLabel.Text;
            /// <summary>
            /// Each handler receives the adapter position first; the owning `FMActionViewControl`
            /// replaces them all on every bind.
            /// </summary>
            public virtual Action<int, string> AttachmentTextChangedHandler { get; set; }
            public virtual Action<int, string> CommentextChangedHandler { get; set; }
            public virtual Action<int, string> TitleTextChangedHandler { get; set; }
            public virtual Action<int, bool> IsAppliedSelectedChangedHandler { get; set; }
            public virtual Action<int, bool> NASelectedChangedHandler { get; set; }
            public virtual Action<int, Object, string> ItemClickedChangedHandler { get; set; }
            public virtual Action<int, string> DeleteChangedHandler { get; set; }
            public virtual Action<int> CameraClickHandler { get; set; }
            public virtual Action<int> BrowseClickHandler { get; set; }
            /// <summary>
            /// Writing this cascades the item view's enabled state to every interactive child, so a
            /// disabled form blocks edits, toggles and button taps together.
            /// </summary>
            public override bool Enabled
            {
                get => ItemView.Enabled;
                set
                {
                    ItemView.Enabled = value;
                    _AttachmentView.Enabled = ItemView.Enabled;
                    _DescriptionLabel.Enabled = ItemView.Enabled;
                    _CommentsEditText.Enabled = ItemView.Enabled;
                    _toggleBtn.Enabled = ItemView.Enabled;
                    _CameraBtn.Enabled = ItemView.Enabled;
                    _BrowseBtn.Enabled = ItemView.Enabled;
                    _DeleteBtn.Enabled = ItemView.Enabled;
                }
            }
            public virtual bool IsExpanded
            {
                get 
                {
                    // Counts as expanded whenever the button row is not `Gone`, so `Invisible`
                    // also reads as expanded.
                    if (_ImageContainer.Visibility != ViewStates.Gone)
                        return true;
                    else
                        return false;
                }
                set
                {
                    var visible = value ? ViewStates.Visible : ViewStates.Gone;
                    _ImageContainer.Visibility = visible;
                }
            }

           /// <summary>
           /// The setter detaches `_AttachmentLabel_TextChanged` around the write, so filling the
           /// label from data during a bind does not echo back to `AttachmentTextChangedHandler` as
           /// a user change.
           /// </summary>
           public virtual string AttachmentCountText
            {
                get => _AttachmentView.SecondView.Text;
                set 
                {
                    _AttachmentView.SecondView.TextChanged -= _AttachmentLabel_TextChanged;
                    _AttachmentView.SecondView.Text = value;
                    _AttachmentView.SecondView.TextChanged += _AttachmentLabel_TextChanged;
                }
            }

           
            /// <summary>
            /// The click handler is detached while `Selected` is written, so a programmatic set
            /// raises no change events. The same pattern is used by `IsAppliedSelected`, `Title`
            /// and `CommentText`.
            /// </summary>
            public virtual bool NASelected
            {
                get =>  _toggleBtn.SecondView.Selected;
                set 
                {
                    _toggleBtn.SecondView.Click -= NAView_Click;
                    _toggleBtn.SecondView.Selected = value;
                    _toggleBtn.SecondView.Click += NAView_Click;
                }
            }
            
            public virtual bool IsAppliedSelected
            {
                get => _toggleBtn.FirstView.Selected;
                set 
                {
                    _toggleBtn.FirstView.Click -= IsAppliedView_Click;
                    _toggleBtn.FirstView.Selected = value;
                    _toggleBtn.FirstView.Click += IsAppliedView_Click;
                }
            }

            public virtual string Title
            {
                get => _DescriptionLabel.Text;
                set 
                {
                    _DescriptionLabel.TextChanged -= _DescriptionLabel_TextChanged;
                    _DescriptionLabel.Text = value;
                    _DescriptionLabel.TextChanged += _DescriptionLabel_TextChanged;
                }
            }

            public virtual string CommentText
            {
                get => _CommentsEditText.Text;
                set {
                    _CommentsEditText.TextChanged -= _CommentEditor_TextChanged;
                    _CommentsEditText.Text = value;
                    _CommentsEditText.TextChanged += _CommentEditor_TextChanged;
                }
            }
            /// <summary>
            /// Switches the card between its selected look (light grey fill, comment box shown,
            /// button row shown) and its normal look (white fill, button row hidden).
            /// </summary>
            public void SetSelectedItemView(bool value)
            {
                if (value)
                {
                    // Selecting the view resets the stored position to -1, the same value
                    // `SetSelectedItem` stores when the holder has no adapter position.
                    SelectedPosistion = -1;
                    ItemView.Background = UIThemeDrawable.SolidStrokeRectangleRippleDrawable(6, 1, Color.Rgb(240, 240, 240), Color.Rgb(248, 248, 248), UITheme.Color.Button.Ripple);
                    _CommentsEditText.Visibility = ViewStates.Visible;
                }
                else
                {
                    ItemView.Background = UIThemeDrawable.SolidStrokeRectangleRippleDrawable(6, 1, Color.Rgb(240, 240, 240), Color.White, UITheme.Color.Button.Ripple);
                }

                // The comment box is hidden only when deselected and empty, so a comment that has
                // text stays visible on an unselected card. Because the test is against
                // `string.Empty`, a null text is not treated as empty.
                if (_CommentsEditText.Text == string.Empty)
                {
                      _CommentsEditText.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
                }

                _ImageContainer.Visibility = value ? ViewStates.Visible : ViewStates.Gone;

                // The attachment row shows only when the count text is non-empty. Example: ""
                // hides it and "2" shows it; null is not equal to `string.Empty`, so null also
                // shows it.
                if (AttachmentCountText == string.Empty)
                {
                    _AttachmentView.Visibility = ViewStates.Gone;
                }
                else
                {
                    _AttachmentView.Visibility = ViewStates.Visible;
                }
            }

            /// <summary>
            /// The last position recorded by `SetSelectedItem`; -1 means none.
            /// </summary>
            public int SelectedPosistion { get; set; } = -1;

            public UIFormActionViewControlViewHolder(Context context) : base(context) { }

            /// <summary>
            /// Null hides the message label. An empty string keeps the label visible but blank and
            /// gives the card the neutral border. Any other text turns the border to the danger
            /// colour.
            /// </summary>
            public virtual string PromptMessage
            {
                get => _MessageLabel.Text;
                set
                {
                    _MessageLabel.Text = value;
                    _CardContainer.Background = value == null || value.Equals(string.Empty) ? UIThemeDrawable.SolidStrokeRectangleRippleDrawable(CardCornerRadius, 2, Color.WhiteSmoke, Color.Transparent) : UIThemeDrawable.SolidStrokeRectangleRippleDrawable(CardCornerRadius, 2, UITheme.Color.Danger, Color.Transparent);
                    _MessageLabel.Visibility = value == null ? ViewStates.Gone : ViewStates.Visible;
                }
            }

            /// <summary>
            /// Builds the view tree: the item view holds `_CardContainer`, which holds
            /// `_MainContainer`, which holds the title, attachment row, toggles, comment box,
            /// message label and button row. `InitConstraint` then positions these views, so it
            /// depends on every field created here.
            /// </summary>
            protected override void InitLayout(Context context, ConstraintLayout view)
            {
                _MainContainer = new ConstraintLayout(context);
                _MainContainer.SetWidthMatchParentHeightWrapContent();
                _MainContainer.SetPadding(0, 10, 0, 0);

                _CardContainer = new UICardView(context);
                _CardContainer.SetWidthMatchParentHeightWrapContent();
                _CardContainer.SetCardBackgroundColor((int)Color.Transparent);
                _CardContainer.Radius = CardCornerRadius;
                _CardContainer.Background = UIThemeDrawable.SolidStrokeRectangleRippleDrawable(CardCornerRadius, 2, Color.WhiteSmoke, Color.Transparent);

                _AttachmentView = UIThemeButton.TransparentIconWithRightTitle(context, "\uF0C6", 15, UITheme.Color.Button.Background);

                _DescriptionLabel = UIThemeEditText.RectangleTransparentBG(context);
                _DescriptionLabel.FontDefaultBold(ContentTextSize);
                _DescriptionLabel.SetTextColor(UITheme.Color.EditText.Title.ToColorStateList());
                _DescriptionLabel.Hint = "Tap to add control";

                // The toggle pair is labelled "Applied" and "N/A"; its `FirstView` maps to
                // `IsAppliedSelected` and its `SecondView` maps to `NASelected`.
                _toggleBtn = UIThemeToggleButton.RectangleToggleButtons(context, Color.White, Color.Rgb(6,197,127), Color.White, Color.Gray, "Applied", "N/A");

                _CommentsEditText = UIThemeEditText.Textbox(context);
                _CommentsEditText.FontDefault(ContentTextSize);
                _CommentsEditText.SetSingleLine(true);
                _CommentsEditText.SetTextColor(ContentTextColor);
                _CommentsEditText.Hint = "Tap to add comment";
                // The comment background switches its fill colour by enabled or disabled state, so
                // the `Enabled` cascade also changes how the box looks.
                _CommentsEditText.Background = UIThemeDrawable.SolidStrokeRectangleRippleDrawable(6,2, TextboxBorderColor, 
                    (ColorStateList)new UIColorState(UITheme.Color.EditText.Textbox.Background, UIControlState.Enabled).SetColor(UITheme.Color.EditText.Textbox.BackgroundDisabled, UIControlState.Disabled), 
                    UITheme.Color.EditText.Textbox.Ripple.ToColorStateList(), out _EditorBackground);

                _MessageLabel = new UITextLabel(context);
                _MessageLabel.FontDefault(12);
                _MessageLabel.SetTextColor(DangerColor);

                view.SetWidthMatchParentHeightWrapContent();
                view.Background = UIThemeDrawable.SolidStrokeRectangleRippleDrawable(6, 1, Color.Rgb(240, 240, 240), Color.White, UITheme.Color.Button.Ripple);

                _ImageContainer = new ConstraintLayout(context);

                _CameraBtn = UIThemeButton.TransparentThemeSolidOvalIcon(context, "\uF030");
                _BrowseBtn = UIThemeButton.TransparentThemeSolidOvalIcon(context, "\uF0C6");
                _DeleteBtn = UIThemeButton.LightIconHover(context, "\uF1F8", 24, Color.Red);
                _DeleteBtn.Gravity = GravityFlags.CenterVertical;
                // The button row starts hidden; `IsExpanded` and `SetSelectedItemView` are the
                // only members here that change its visibility.
                _ImageContainer.Visibility = ViewStates.Gone;

                _ImageContainer.AddView(_CameraBtn, _BrowseBtn, _DeleteBtn);

                // This assignment replaces the neutral border set a few lines above, so a freshly
                // built card shows the danger border until `PromptMessage` is assigned during the
                // bind.
                _CardContainer.Background = UIThemeDrawable.SolidStrokeRectangleRippleDrawable(CardCornerRadius, 2, UITheme.Color.Danger, Color.Transparent);

                _MainContainer.AddView(_DescriptionLabel, _AttachmentView, _toggleBtn, _CommentsEditText, _MessageLabel, _ImageContainer);
                _CardContainer.AddView(_MainContainer);
                view.AddView(_CardContainer);
            }

            /// <summary>
            /// ConstraintLayout resolves constraints by view id, so each child is given a distinct
            /// id before any constraint refers to it.
            /// </summary>
            protected override void InitConstraint()
            {
                _CardContainer.Id = 112;
                _MainContainer.Id = 113;
                _DescriptionLabel.Id = 101;
                _AttachmentView.Id = 102;
                _toggleBtn.Id = 104;
                _CommentsEditText.Id = 105;
                _MessageLabel.Id = 107;
                _ImageContainer.Id = 108;
                _CameraBtn.Id = 109;
                _BrowseBtn.Id = 110;
                _DeleteBtn.Id = 111;

                // The card is pinned to all four edges of the item view, so the item view's size
                // follows the card's wrapped content.
                _CardContainer.SetHeightWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft(ItemView).RightToRight(ItemView).TopToTop(ItemView).BottomToBottom(ItemView);

                _DescriptionLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft(_MainContainer).TopToTop(_MainContainer);
                _DescriptionLabel.SetMarginStart(ItemSpacingX);
                _DescriptionLabel.SetMarginTop(ItemSpacingY);

                // The toggle pair sits on the right under the title. The attachment row is then
                // stretched from the left edge to the toggle's left side, so both share one line.
                _toggleBtn.SetHeightWrapContent<ConstraintLayout.LayoutParams>().RightToRight(_MainContainer).TopToBottom(_DescriptionLabel);
                _toggleBtn.SetMarginRight(ItemSpacingX);


                _AttachmentView.SetHeightWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft(_MainContainer).RightToLeft(_toggleBtn).TopToBottom(_DescriptionLabel);
                _AttachmentView.SetMarginTop(ItemSpacingY);
                _AttachmentView.SetMarginLeft(ItemSpacingX);

                _CommentsEditText.SetWidthMatchParentHeightWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft(_MainContainer).RightToLeft(_MainContainer).TopToBottom(_toggleBtn);
                _CommentsEditText.SetMargin(ItemSpacingX, ItemSpacingY);
                _CommentsEditText.SetMarginBottom(ItemSpacingY);

                _ImageContainer.SetHeightWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft(_MainContainer).RightToRight(_MainContainer).TopToBottom(_CommentsEditText);

                // The buttons chain from the right: camera at the right edge, browse to its left,
                // then delete to the left of browse, all aligned to the camera's top.
                _CameraBtn.SetWrapContent<ConstraintLayout.LayoutParams>().RightToRight(_ImageContainer).TopToTop(_ImageContainer);

                _BrowseBtn.SetWrapContent<ConstraintLayout.LayoutParams>().RightToLeft(_CameraBtn).TopToTop(_CameraBtn);
                _BrowseBtn.SetMarginRight(ItemSpacingX);

                _DeleteBtn.SetWrapContent<ConstraintLayout.LayoutParams>().RightToLeft(_BrowseBtn).TopToTop(_CameraBtn);
                _DeleteBtn.SetMarginLeft(ItemSpacingX);
                _DeleteBtn.SetMarginTop(ItemSpacingX);

                // The validation message is anchored to the top-right corner of the main
                // container, so it overlaps the title row rather than pushing content down.
                _MessageLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>().RightToRight(_MainContainer).TopToTop(_MainContainer);
                _MessageLabel.SetMarginTop(PromptMessageSpacing);
                _MessageLabel.SetPaddingBottom(PromptMessageSpacing);
                _MessageLabel.SetMarginRight(AndroidUtilities.ToDp(10));
             }

            /// <summary>
            /// All user edits flow out through the handler properties, and every path is guarded so
            /// nothing fires while the holder has no adapter position.
            /// </summary>
            protected override void InitEvent()
            {
                _CommentsEditText.TextChanged += _CommentEditor_TextChanged;
                _DescriptionLabel.TextChanged += _DescriptionLabel_TextChanged;
                _AttachmentView.FirstView.TextChanged += _AttachmentLabel_TextChanged;
                _toggleBtn.FirstView.Click += IsAppliedView_Click;
                _toggleBtn.SecondView.Click += NAView_Click;
                // Tapping the card background selects it without focusing a field. Touching the
                // comment or title field selects it and moves focus there.
                ItemView.Click += (object a, EventArgs b) =>
                {
                    SetSelectedItem();
                };
                _CommentsEditText.Touch += (object a, View.TouchEventArgs b) =>
                {
                    SetSelectedItem(_CommentsEditText);
                };
                _DescriptionLabel.Touch += (object a, View.TouchEventArgs b) =>
                {
                    SetSelectedItem(_DescriptionLabel);
                };
                _CameraBtn.Click += (object s, EventArgs e) =>
                {
                    if (AdapterPosition != RecyclerView.NoPosition)
                    {
                        CameraClickHandler?.Invoke(AdapterPosition);
                    }
                };
                _BrowseBtn.Click += (object s, EventArgs e) =>
                {
                    if (AdapterPosition != RecyclerView.NoPosition)
                    {
                        BrowseClickHandler?.Invoke(AdapterPosition);
                    }
                };
                _DeleteBtn.Click += _DeleteBtn_Click;
            }

            /// <summary>
            /// Records the position, then raises `ItemClickedChangedHandler` once per selection.
            /// For a field, it fires only on the touch that first focuses it; further touches while
            /// the field is focused do nothing.
            /// </summary>
            void SetSelectedItem(UIEditText editText = null)
            {
                SelectedPosistion = AdapterPosition;
                if (AdapterPosition != RecyclerView.NoPosition)
                {
                    if (editText != null && editText.IsFocused == false)
                    {
                        // The caret is placed at the end of the existing text before focus is
                        // requested.
                        editText.SetSelection(editText.Text.Length);
                        editText.RequestFocus();
                        ItemClickedChangedHandler?.Invoke(AdapterPosition, ItemView, "ItemClicked");
                    }
                    else if(editText == null)
                    {
                        ItemClickedChangedHandler?.Invoke(AdapterPosition, ItemView, "ItemClicked");
                    }
                }
            }

            private void _DeleteBtn_Click(object sender, EventArgs e)
            {
                if (AdapterPosition != RecyclerView.NoPosition)
                {
                    DeleteChangedHandler?.Invoke(AdapterPosition, "DeleteItem");
                }
            }

            /// <summary>
            /// Keeps the pair mutually exclusive: Applied goes on and N/A goes off through the
            /// guarded setters, then both handlers are called. In the owner each handler
            /// revalidates and raises a value change, so one tap produces two of each.
            /// </summary>
            private void IsAppliedView_Click(object sender, EventArgs e)
            {
                if (AdapterPosition != RecyclerView.NoPosition)
                {
                    IsAppliedSelected = true;
                    NASelected = false;
                    IsAppliedSelectedChangedHandler?.Invoke(AdapterPosition, true );
                    NASelectedChangedHandler?.Invoke(AdapterPosition, false);
                }
            }
            /// <summary>
            /// The mirror of `IsAppliedView_Click`: N/A goes on and Applied goes off, and both
            /// handlers are raised in that order.
            /// </summary>
            private void NAView_Click(object sender, EventArgs e)
            {
                if (AdapterPosition != RecyclerView.NoPosition)
                {
                    NASelected = true;
                    IsAppliedSelected = false;
                    NASelectedChangedHandler?.Invoke(AdapterPosition, true);
                    IsAppliedSelectedChangedHandler?.Invoke(AdapterPosition, false);
                }
            }

            private void _AttachmentLabel_TextChanged(object sender, TextChangedEventArgs e)
            {
                if (AdapterPosition != RecyclerView.NoPosition)
                {
                    AttachmentTextChangedHandler?.Invoke(AdapterPosition, _AttachmentView.SecondView.Text);
                }
            }
            /// <summary>
            /// Virtual, so a subclass can change how comment edits are reported; the base version
            /// forwards the current full text, not the changed slice.
            /// </summary>
            protected virtual void _CommentEditor_TextChanged(object sender, TextChangedEventArgs e)
            {
                if (AdapterPosition != RecyclerView.NoPosition)
                {
                    CommentextChangedHandler?.Invoke(AdapterPosition, _CommentsEditText.Text);
                }
            }
            private void _DescriptionLabel_TextChanged(object sender, TextChangedEventArgs e)
            {
                if (AdapterPosition != RecyclerView.NoPosition)
                {
                    TitleTextChangedHandler?.Invoke(AdapterPosition, _DescriptionLabel.Text);
                }
            }
        }
        /// <summary>
        /// Cached so `ViewType` returns the same `Type` instance every time.
        /// </summary>
        private static readonly System.Type _ViewType = typeof(UIFormActionViewControlViewHolder);

        /// <summary>
        /// All of the field's user data lives here; it is replaced by the constructor's cast
        /// argument and read and written by every bind and change method.
        /// </summary>
        public FMActionViewItems ControlItemsList { get; set; } = new FMActionViewItems();
        /// <summary>
        /// Null when the constructor received no validators, which makes `Validate` succeed at
        /// once.
        /// </summary>
        public virtual IFormValidatorListerner[] Listerner { get; }
        public virtual int? MaxLength { get;}


        private string _PromptMessage;
        public virtual string PromptMessage => _PromptMessage;

        private bool _IsValidated = false;
        /// <summary>
        /// The setter raises `InvokeValidateChanged` only when the value actually changes.
        /// </summary>
        public override bool IsValidated
        {
            get => _IsValidated;
            protected set
            {
                // The left operand reads the old value before the assignment runs. Example: old
                // false, new true gives false != true, so the event fires; old true, new true does
                // not fire.
                if (_IsValidated != (_IsValidated = value))
                {
                    InvokeValidateChanged(this);
                }
            }
        }

        private bool _IsMandatory;
        public virtual bool IsMandatory
        {
            get => _IsMandatory;
            set
            {
                // The assignment runs inside the argument list, so the field is updated before the
                // view-changed event is raised with the new value.
                InvokeViewChanged(FormAction.System, nameof(IsMandatory), _IsMandatory = value);
            }
        }

        IInputFilter[] _Filter;
        /// <summary>
        /// Holds one length filter when a max length was given, otherwise an empty array, so
        /// callers can apply it without a null check.
        /// </summary>
        protected virtual IInputFilter[] Filter => _Filter;

        public override FormStyle FormStyle => FormStyle.Functional;

        protected internal override int ViewTypeId { get => 21; }

        protected internal override Type ViewType => _ViewType;
        /// <summary>
        /// `controlItemsList` is cast directly, so an object of another type throws
        /// `InvalidCastException`, while null is stored as null.
        /// </summary>
        public FMActionViewControl(object controlItemsList, int? length = null, bool mandatory= false, params IFormValidatorListerner[] listerner)
        {
            this.ControlItemsList = (FMActionViewItems)controlItemsList;
            _IsMandatory = mandatory;
            MaxLength = length;
            // Example: length 50 gives one `InputFilterLengthFilter(50)`; null gives an empty
            // filter array.
            _Filter = MaxLength == null ? new IInputFilter[0] : new IInputFilter[]{new InputFilterLengthFilter(MaxLength.Value) };
            // An empty `params` array is stored as null so `Validate` can take its no-validator
            // path.
            Listerner = listerner.Length > 0 ? listerner : null;
            // The prompt starts as an empty string rather than null.
            _PromptMessage = string.Empty;
         }

        protected internal override UIFormDataViewHolder OnCreateViewHolder(RecyclerView view, int view_type)
        {
            return new UIFormActionViewControlViewHolder(view.Context);
        }

        /// <summary>
        /// Holders are recycled, so every handler is reassigned on each bind before data is
        /// written. The data writes go through setters that suppress change events, so binding does
        /// not report edits back.
        /// </summary>
        protected internal override void OnBindViewHolder(UIFormRecyclerView form_view, ViewGroup parent_view, UIFormDataViewHolder view, global::Android.Util.Size size, UIPadding margin)
        {
            var holder = (UIFormActionViewControlViewHolder)view;
            holder.CommentextChangedHandler = CommentTextChanged;
            holder.TitleTextChangedHandler = TitleTextChanged;
            holder.IsAppliedSelectedChangedHandler = IsAppliedSelectedChanged;
            holder.NASelectedChangedHandler = NaSelectedChanged;
            holder.ItemClickedChangedHandler = ItemClickedChanged;
            // Delete is reported as a value change named by the holder's action string, with the
            // position as the value.
            holder.DeleteChangedHandler = (int position, string action) => { InvokeValueChanged(FormAction.Input, action, position); };
            // The lambdas capture this bind's holder to get a `Context`; the position argument is
            // ignored.
            holder.CameraClickHandler = (int p) => { TakePhoto(holder.ItemView.Context); };    
            holder.BrowseClickHandler = (int p) => { BrowseFile(holder.ItemView.Context); };        

            holder.Title = ControlItemsList.Title;
            holder.CommentText = ControlItemsList.Comment;
            holder.IsAppliedSelected = ControlItemsList.IsApplied;
            holder.NASelected = ControlItemsList.NASelected;
            holder.AttachmentCountText = ControlItemsList.Attachments;
            holder.IsExpanded = ControlItemsList.IsExpanded;
            // Validation text shows only after the form has run validation; otherwise null is
            // passed, which hides the message label.
            holder.PromptMessage = form_view.ValidateInvoked ? PromptMessage : null;
            holder.Enabled = Enabled;
            
            // `IsExpanded` is set by `ItemClickedChanged` and cleared here, so the selected look
            // is applied to only the one bind that follows a click. Later binds render the card
            // unselected.
            if (ControlItemsList.IsExpanded)
            {
                ControlItemsList.IsExpanded = false;
                holder.SetSelectedItemView(true);
            }
            else
            {
                holder.SetSelectedItemView(false);
            }
        }
        /// <summary>
        /// Updates only the part of a bound holder named by `context`, using each member's `nameof`
        /// string, and ignores unmatched contexts. It returns false on every path.
        /// </summary>
        protected internal override bool ShouldReloadViewHolder(UIFormRecyclerView form_view, UIFormDataViewHolder view, FormViewContext context)
        {
            var holder = (UIFormActionViewControlViewHolder)view;

            if (context == nameof(ControlItemsList.Comment))
            {
                holder.CommentText = ControlItemsList.Comment;
            }
            else if (context == nameof(PromptMessage))
            {
                // The same rule as the bind applies here: the prompt is shown only once the form
                // has run validation.
                holder.PromptMessage = form_view.ValidateInvoked ? PromptMessage : null;
            }
            else if (context == nameof(ControlItemsList.Title))
            {
                holder.Title = ControlItemsList.Title;
            }
            else if (context == nameof(ControlItemsList.IsApplied))
            {
                holder.IsAppliedSelected = ControlItemsList.IsApplied;
            }
            else if (context == nameof(ControlItemsList.NASelected))
            {
                holder.NASelected = ControlItemsList.NASelected;
            }
            else if (context == nameof(ControlItemsList.Attachments))
            {
                holder.AttachmentCountText = ControlItemsList.Attachments;
            }
            else if (context == nameof(Enabled))
            {
                holder.Enabled = Enabled;
            }
            else if (context == nameof(ControlItemsList.IsExpanded))
            {
                holder.IsExpanded = ControlItemsList.IsExpanded;
            }
            return false;
        }
        public override bool Validate()
        {
            // Without validators the control is marked valid. The method returns true here, while
            // the path below returns IsValidated.
            if (Listerner == null)
            {
                IsValidated = true;
                return true;
            }
            // Starts at `None` so that, with validators that all pass, the values written after
            // the loop mark the field valid.
            var Prompt = FormPromptMessage.None ;
            foreach (var validation in Listerner)
            {
                // Each validator is asked about the `Title` member; the first one that returns
                // anything other than `None` stops the loop.
                Prompt =  validation.GetPromptMessage(this, nameof(ControlItemsList.Title));
                // The casts to `object` make these reference comparisons, so a validator must
                // return the same `None` instance for the result to count as passing.
                if ((object)Prompt != FormPromptMessage.None)
                {
                    _PromptMessage = Prompt?.Message;
                    IsValidated = (object)Prompt == FormPromptMessage.None;
                    break;
                }
            }
           
            // This repeats the assignment made inside the loop, so a break and a full pass both
            // end with the message and the flag taken from the last prompt examined. A null prompt
            // compares unequal to `None`, so it leaves a null message and an invalid field.
            _PromptMessage = Prompt?.Message;
            IsValidated = (object)Prompt == FormPromptMessage.None;
            // Raised with the `PromptMessage` name, which `ShouldReloadViewHolder` maps to
            // refreshing the holder's message label and card border.
            InvokeViewChanged(FormAction.System, nameof(PromptMessage), PromptMessage);
            return IsValidated;
        }

        public async virtual void TakePhoto(Context context) => await ApplicationController.ConEx.ExceptionAsync(async () =>
        {
            return;
        }, context, MethodBase.GetCurrentMethod());

        public async virtual void BrowseFile(Context context) => await ApplicationController.ConEx.ExceptionAsync(async () =>
        {
            return;
        }, context, MethodBase.GetCurrentMethod());

        /// <summary>
        /// Marks the item for expansion, then raises an "ItemClicked" value change with the
        /// position; the next bind reads and clears the flag.
        /// </summary>
        protected virtual void ItemClickedChanged(int position, object itemView, string value)
        {
            ControlItemsList.IsExpanded = true;
            InvokeValueChanged(FormAction.Input, "ItemClicked", position);
        }

        /// <summary>
        /// The order matters: the data is updated first, then revalidated, then the change is
        /// raised, so listeners see the new value together with the new validation state.
        /// </summary>
        protected virtual void IsAppliedSelectedChanged(int position, bool value)
        {
            ControlItemsList.IsApplied = value;
            Validate();
            InvokeValueChanged(FormAction.Input, nameof(ControlItemsList.IsApplied), ControlItemsList.IsApplied);
        }

        protected virtual void NaSelectedChanged(int position, bool value)
        {
            ControlItemsList.NASelected = value;
            Validate();
            InvokeValueChanged(FormAction.Input, nameof(ControlItemsList.NASelected), ControlItemsList.NASelected);
        }

        /// <summary>
        /// The title is the member the validators check, so each keystroke in the title field can
        /// change `PromptMessage` and the valid flag.
        /// </summary>
        protected virtual void TitleTextChanged(int position, string value)
        {
            ControlItemsList.Title = value;
            Validate();
            InvokeValueChanged(FormAction.Input, nameof(ControlItemsList.Title), ControlItemsList.Title);
        }

        /// <summary>
        /// Comment edits also revalidate, although validators are asked only about `Title`.
        /// </summary>
        protected virtual void CommentTextChanged(int position, string value)
        {
            ControlItemsList.Comment = value;
            Validate();
            InvokeValueChanged(FormAction.Input, nameof(ControlItemsList.Comment), ControlItemsList.Comment);
        }

    }
}
