/*
 * Holds one text field's state for a RecyclerView-based input list and binds it to a nested view
 * holder showing a title label above a single-line edit box. Binding copies title, hint, text,
 * length limit and enabled state into the holder and gives it this object's TextChanged method as
 * its callback. User edits return through Editor_TextChanged, which passes the adapter position
 * and current text to that callback, where the text is stored and OnInputPropertyChanged is
 * raised. When the holder's text is set from code, its listener is detached first, so binding does
 * not report the text back as user input.
 */
using System;
using Android.Content;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using TELNORO.Style.Android;
using TELNORO.Style.Android.UIKit;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;

using Html = Android.Text.Html;

namespace InspectionAndroid.CustomLayout.ThemeInputCollection
{
    public class TextInputData : InputData
    {
        private string _Title;
        private string _Hint;
        private string _Text;
        private bool _IsMandatory;

        public virtual string Title
        {
            get { return this._Title; }
            // The field is assigned inside the call's argument, so the new value is already stored
            // when OnViewPropertyChanged runs.
            set { OnViewPropertyChanged(nameof(this.Title), this._Title = value); }
        }

        /// <summary>
        /// Get-only, so it is set only by the constructor; null means binding installs no length
        /// filter.
        /// </summary>
        public virtual int? MaxLength { get; }

        public virtual string Hint
        {
            get { return this._Hint; }
            set { OnViewPropertyChanged(nameof(this.Hint), this._Hint = value); }
        }

        public virtual string Text
        {
            get { return this._Text; }
            // Unlike Title, Hint and IsMandatory, this setter raises OnPropertyChanged rather than
            // OnViewPropertyChanged.
            set { OnPropertyChanged(nameof(this.Text), this._Text = value); }
        }

        public virtual bool IsMandatory
        {
            get { return this._IsMandatory; }
            set { OnViewPropertyChanged(nameof(this.IsMandatory), this._IsMandatory = value); }
        }

        public override int ItemTypeId
        {
            get { return 10; }
        }

        /// <summary>
        /// Writes the backing fields directly, so construction raises no change notifications;
        /// IsMandatory stays false here.
        /// </summary>
        public TextInputData(string title, int? length = null)
        {
            this._Title = title;
            this.MaxLength = length;
        }

        public TextInputData(string title, bool mandatory, int? length = null)
            : this(title, length)
        {
            this._IsMandatory = mandatory;
        }

        public override UIInputViewHolder OnCreateViewHolder(ViewGroup view)
        {
            return new UITextInputViewHolder(view.Context);
        }

        /// <summary>
        /// Pushes every value into the holder whatever property_name says, so a holder recycled
        /// from another item is fully overwritten.
        /// </summary>
        public override void OnViewHolderBinding(RecyclerView.ViewHolder view, string property_name)
        {
            var view_holder = (UITextInputViewHolder)view;
            // Reassigned on each bind so that edits in a recycled holder reach the item now bound
            // to it.
            view_holder.TextChangedHandler = TextChanged;
            view_holder.SetTitleText(Title, IsMandatory);
            view_holder.HintText = Hint;
            view_holder.Text = Text;
            // For a MaxLength of 20 this installs one LengthFilter(20); for null the empty array
            // replaces any filter left by a previous item.
            view_holder.Filters = MaxLength == null ? new IInputFilter[]{} : new IInputFilter[] { new InputFilterLengthFilter(MaxLength.Value) };
            view_holder.Enabled = Enabled;
        }

        /// <summary>
        /// The position argument is not used; only the text is stored before OnInputPropertyChanged
        /// is raised.
        /// </summary>
        protected virtual void TextChanged(int position, string value)
        {
            OnInputPropertyChanged(nameof(this.Text), this._Text = value);
        }

        public static implicit operator string(TextInputData data) => data.Text;

        public class UITextInputViewHolder : UIInputViewHolder
        {
            /// <summary>
            /// Converted to pixels once, when the class is first used.
            /// </summary>
            public static readonly int PaddingX = AndroidUtilities.ToDp(16);
            public static readonly int PaddingY = AndroidUtilities.ToDp(18);
            public static readonly int TitleSpacing = AndroidUtilities.ToDp(16);

            private UITextLabel _TitleLabel;
            private UIEditText _InputEditor;

            public virtual UIEditText InputView => this._InputEditor;
            public virtual string TitleText => this._TitleLabel.Text;
            public virtual string HintText
            {
                get { return this._InputEditor.Hint; }
                set { this._InputEditor.Hint = value; }
            }
            public virtual string Text
            {
                get { return this._InputEditor.Text; }
                set
                {
                    // Detaching first keeps a text assignment made during binding from reaching
                    // TextChangedHandler as if the user had typed it.
                    this._InputEditor.TextChanged -= Editor_TextChanged;
                    this._InputEditor.Text = value;
                    this._InputEditor.TextChanged += Editor_TextChanged;
                }
            }
            /// <summary>
            /// Write-only; SetFilters replaces the editor's whole filter array.
            /// </summary>
            public virtual IInputFilter[] Filters { set { this._InputEditor.SetFilters(value); } }

            public override bool Enabled
            {
                get { return this._InputEditor.Enabled; }
                set { this._InputEditor.Enabled = value; }
            }

            public virtual Action<int, string> TextChangedHandler { get; set; }

            public UITextInputViewHolder(Context context)
                : base(context)
            {

            }

            protected override void InitLayout(Context context, ConstraintLayout view)
            {
                this._TitleLabel = new UITextLabel(context);
                this._InputEditor = new UIEditText(context);

                view.SetWidthMatchParentHeightWrapContent();
                view.SetBackgroundColor(Android.Graphics.Color.Transparent);
                this._TitleLabel.FontDefaultBold(14);
                this._TitleLabel.SetTextColor(UITheme.Color.EditText.Title.ToColorStateList());
                this._InputEditor.SetPadding(PaddingX, PaddingY);
                this._InputEditor.FontDefault(14);
                this._InputEditor.SetSingleLine(true);
                // In Android state lists a negated state id matches when that state is absent, so
                // the second color applies while the editor is disabled.
                this._InputEditor.SetHintTextColor(new UIColorState(UITheme.Color.EditText.Textbox.Placeholder, UIControlState.Enabled)
                    .SetColor(UITheme.Color.EditText.Textbox.TextDisabled, (UIControlState)(-(int)UIControlState.Enabled))
                        .ToColorStateList());
                this._InputEditor.SetTextColor(new UIColorState(UITheme.Color.EditText.Textbox.Text, UIControlState.Enabled)
                    .SetColor(UITheme.Color.EditText.Textbox.TextDisabled, (UIControlState)(-(int)UIControlState.Enabled))
                        .ToColorStateList());
                // The background's fill follows the same enabled and disabled pairing as the text
                // colors, while the border and ripple colors come from the theme unchanged.
                this._InputEditor.Background = UIThemeDrawable.SolidStrokeRectangleRippleDrawable(
                    6,
                    2,
                    UITheme.Color.EditText.Textbox.Border.ToColorStateList(),
                    new UIColorState(UITheme.Color.EditText.Textbox.Background, UIControlState.Enabled)
                        .SetColor(UITheme.Color.EditText.Textbox.BackgroundDisabled, (UIControlState)(-(int)UIControlState.Enabled)),
                    UITheme.Color.EditText.Textbox.Ripple.ToColorStateList());
                this._InputEditor.Gravity = GravityFlags.Top;

                view.AddView(this._TitleLabel, this._InputEditor);
            }

            protected override void InitConstraint()
            {
                // ConstraintLayout can only constrain views that have ids, so both children get
                // fixed ids before any constraints are set.
                this._TitleLabel.Id = 101;
                this._InputEditor.Id = 102;
                this._TitleLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>()
                    .LeftToLeft(base.ItemView)
                    .TopToTop(base.ItemView)
                    .RightToRight(base.ItemView);
                // The editor is pinned to the title's left and right edges and sits directly below
                // it, so both share the item's width.
                this._InputEditor.SetHeightWrapContent<ConstraintLayout.LayoutParams>()
                    .LeftToLeft(this._TitleLabel)
                    .TopToBottom(this._TitleLabel)
                    .RightToRight(this._TitleLabel);
                // TitleSpacing sets the gap between the title label and the editor.
                this._InputEditor.SetMarginTop(TitleSpacing);
            }

            protected override void InitEvent()
            {
                this._InputEditor.TextChanged += Editor_TextChanged;
            }

            protected virtual void Editor_TextChanged(object sender, TextChangedEventArgs e)
            {
                // An AdapterPosition of -1 means the holder has no position in the adapter, so the
                // edit is not reported.
                if (AdapterPosition != -1)
                {
                    TextChangedHandler?.Invoke(AdapterPosition, this._InputEditor.Text);
                }
            }

            public virtual void SetTitleText(string value, bool mandatory)
            {
                // A title that is not mandatory is set as plain text; a mandatory one, such as
                // "Name", is shown as "* Name" with a red asterisk rendered from HTML.
                if (!mandatory)
                {
                    this._TitleLabel.Text = value;
                    return;
                }
                this._TitleLabel.SetText(Html.FromHtml("<span style=\"color:red\">*</span> " + value, FromHtmlOptions.ModeCompact), TextView.BufferType.Normal);
            }
        }
    }
}
