/*
 * Text-input form field and its view holder: the field keeps title, hint, text, prompt message and
 * validation state, and the holder renders them as a title label, a bordered editor and a message
 * line. Typing in the editor reaches TextChanged through TextChangedHandler; TextChanged stores
 * the text, runs the validator listeners and raises a value change. Programmatic updates travel
 * the other way through InvokeViewChanged, and ShouldReloadViewHolder then patches only the
 * affected part of the holder. Validation messages appear on screen only after the form view
 * reports that validation has been invoked.
 */
using Android.Framework.Core.Application;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using TELNORO.Style.Android.UIKit;
using System;
using Android.Content.Res;
using Android.Views;
using Android.Widget;

namespace TELNORO.Style.Android.Form.Style
{
    public class FMEditText
        : FMData
    {
        public class UIFormEditTextViewHolder :
            UIFormDataViewHolder
        {
            /// <summary>
            /// Sizes are converted to pixels once when the type loads, and every holder shares
            /// them.
            /// </summary>
            public static readonly int TitleSpacing = AndroidUtilities.ToDp(16);
            public static readonly int PromptMessageSpacing = AndroidUtilities.ToDp(5);
            public static readonly int TextboxBorderWidth = AndroidUtilities.ToDp(2);
            public static readonly ColorStateList TextboxBorderColor = UITheme.Color.EditText.Textbox.Border.ToColorStateList();
            public static readonly ColorStateList DangerColor = UITheme.Color.EditText.Danger.ToColorStateList();
            public static readonly int PaddingX = AndroidUtilities.ToDp(16);
            public static readonly int PaddingY = AndroidUtilities.ToDp(18);

            private UITextLabel _TitleLabel;
            private UITextLabel _MessageLabel;
            private UIEditText _InputEditor;
            private GradientDrawable _EditorBackground;

            public virtual UIEditText InputView => _InputEditor;

            public virtual string TitleText => _TitleLabel.Text;

            public virtual string HintText
            {
                set => _InputEditor.Hint = value;
                get => _InputEditor.Hint;
            }

            public virtual string Text
            {
                set
                {
                    // Detaching the listener keeps a programmatic write from being reported as
                    // user input, which would otherwise rerun validation and raise a value change
                    // on every bind.
                    _InputEditor.TextChanged -= Editor_TextChanged;
                    _InputEditor.Text = value;
                    _InputEditor.TextChanged += Editor_TextChanged;
                }
                get => _InputEditor.Text;
            }

            public virtual string PromptMessage
            {
                set
                {
                    _MessageLabel.Text = value;
                    // A null message restores the normal border and hides the label; any non-null
                    // message, even an empty one, switches the border to the danger color and
                    // shows the label.
                    _EditorBackground.SetStroke(FMEditText.UIFormEditTextViewHolder.TextboxBorderWidth, value == null ? FMEditText.UIFormEditTextViewHolder.TextboxBorderColor : FMEditText.UIFormEditTextViewHolder.DangerColor);
                    _MessageLabel.Visibility = value == null ? ViewStates.Gone : ViewStates.Visible;
                }
                get => _MessageLabel.Text;
            }

            public virtual IInputFilter[] Filters
            {
                set => _InputEditor.SetFilters(value);
            }

            public override bool Enabled
            {
                set => _InputEditor.Enabled = value;
                get => _InputEditor.Enabled;
            }

            public virtual Action<int, string> TextChangedHandler { set; get; }

            public UIFormEditTextViewHolder(global::Android.Content.Context context)
                : base(context)
            { }

            protected override void InitLayout(global::Android.Content.Context context, ConstraintLayout view)
            {
                _TitleLabel = new UITextLabel(context);
                _InputEditor = UIThemeEditText.Textbox(context);
                _MessageLabel = new UITextLabel(context);

                view.SetBackgroundColor(global::Android.Graphics.Color.Transparent);

                UIThemeFont.FontDefaultBold(_TitleLabel, 14);
                _TitleLabel.SetTextColor(UITheme.Color.EditText.Title.ToColorStateList());
                // The out parameter hands back the inner stroke drawable, so PromptMessage can
                // recolor the border later without rebuilding the background.
                _InputEditor.Background = UIThemeDrawable.SolidStrokeRectangleRippleDrawable(6, 2, FMEditText.UIFormEditTextViewHolder.TextboxBorderColor,
                    (ColorStateList)new UIColorState(UITheme.Color.EditText.Textbox.Background, UIControlState.Enabled)
                        .SetColor(UITheme.Color.EditText.Textbox.BackgroundDisabled, UIControlState.Disabled), UITheme.Color.EditText.Textbox.Ripple.ToColorStateList(),
                    out _EditorBackground);
                UIThemeFont.FontDefault(_MessageLabel, 12);
                _MessageLabel.SetTextColor(FMEditText.UIFormEditTextViewHolder.DangerColor);

                view.AddView(_TitleLabel, _InputEditor, _MessageLabel);
            }

            protected override void InitConstraint()
            {
                // ConstraintLayout constraints refer to views by ID, so each child gets a distinct
                // ID before the constraints are built.
                _TitleLabel.Id = 101;
                _InputEditor.Id = 102;
                _MessageLabel.Id = 103;

                // The title spans the top of the row, the editor sits under it with the same left
                // and right edges and a TitleSpacing gap, and the message sits under the editor
                // with a PromptMessageSpacing gap.
                _TitleLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>()
                    .LeftToLeft(ItemView).TopToTop(ItemView).RightToRight(ItemView);

                _InputEditor.SetHeightWrapContent<ConstraintLayout.LayoutParams>()
                    .LeftToLeft(_TitleLabel).TopToBottom(_TitleLabel).RightToRight(_TitleLabel);
                _InputEditor.SetMarginTop(TitleSpacing);

                _MessageLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>()
                    .LeftToLeft(_InputEditor).TopToBottom(_InputEditor).RightToRight(_InputEditor);
                _MessageLabel.SetMarginTop(PromptMessageSpacing);
            }

            protected override void InitEvent()
            {
                _InputEditor.TextChanged += Editor_TextChanged;
            }

            protected virtual void Editor_TextChanged(object sender, global::Android.Text.TextChangedEventArgs e)
            {
                // AdapterPosition is -1 when the holder has no adapter position, and edits made
                // then are dropped.
                if (base.AdapterPosition != -1)
                    TextChangedHandler?.Invoke(base.AdapterPosition, _InputEditor.Text);
            }

            public virtual void SetTitleText(string value, bool mandatory)
            {
                // A mandatory title is built as HTML with a red asterisk prefix, so the title text
                // is parsed as markup together with it.
                if (mandatory)
                    _TitleLabel.SetText(global::Android.Text.Html.FromHtml("<span style=\"color:red\">*</span> " + value, FromHtmlOptions.ModeCompact), TextView.BufferType.Normal);
                else
                    _TitleLabel.Text = value;
            }
        }

        private static readonly Type _ViewType = typeof(UIFormEditTextViewHolder);
        private string _Title;
        private string _Hint;
        private string _Text;
        private string _PromptMessage;
        private bool _IsValidated;
        private bool _IsMandatory;
        /// <summary>
        /// Built once from MaxLength in the constructor: a length of 10 caps input at 10
        /// characters, and no length gives an empty filter array.
        /// </summary>
        private IInputFilter[] _Filter;

        public virtual string Title
        {
            set => InvokeViewChanged(FormAction.System, nameof(Title), _Title = value);
            get => _Title;
        }
        public virtual int? MaxLength { get; }
        public virtual string Hint
        {
            set => InvokeViewChanged(FormAction.System, nameof(Hint), _Hint = value);
            get => _Hint;
        }
        public virtual string Text
        {
            set => InvokeViewChanged(FormAction.System, nameof(Text), _Text = value);
            get => _Text;
        }
        public virtual bool IsMandatory
        {
            set => InvokeViewChanged(FormAction.System, nameof(IsMandatory), _IsMandatory = value);
            get => _IsMandatory;
        }
        public virtual IFormValidatorListerner[] Listerner { get; }
        public virtual string PromptMessage => _PromptMessage;
        protected virtual IInputFilter[] Filter => _Filter;
        public override bool IsValidated
        {
            protected set
            {
                // The left side reads the old value before the assignment runs, so the validate
                // event fires only on a real change, such as false to true, and not when the same
                // value is set again.
                if (_IsValidated != (_IsValidated = value))
                    InvokeValidateChanged(this);
            }
            get => _IsValidated;
        }
        public override FormStyle FormStyle => FormStyle.Functional;
        protected internal override int ViewTypeId => 21;
        protected internal override Type ViewType => _ViewType;

        public FMEditText(string title, bool mandatory, int? length = default, params IFormValidatorListerner[] listerner)
        {
            _Title = title;
            _IsMandatory = mandatory;
            this.MaxLength = length;
            _Filter = MaxLength is null ? Array.Empty<IInputFilter>() : new IInputFilter[] { new InputFilterLengthFilter(MaxLength.Value) };
            // An empty listener array is stored as null, and Validate treats that as always valid.
            Listerner = listerner.Length == 0 ? null : listerner;
            _PromptMessage = string.Empty;
        }

        public override bool Validate()
        {
            // With no listeners the field counts as validated, and the method returns the
            // IsValidated value.
            if (Listerner == null)
            { IsValidated = true; return IsValidated; }
            FormPromptMessage validator = FormPromptMessage.None;
            foreach (var item in Listerner)
            {
                validator = item.GetPromptMessage(this, nameof(Text));
                if (validator != FormPromptMessage.None)
                    break; ;
            }
            _PromptMessage = validator?.Message;
            IsValidated = validator == FormPromptMessage.None;

            // This view change lets a bound holder refresh its prompt through
            // ShouldReloadViewHolder.
            InvokeViewChanged(FormAction.System, nameof(PromptMessage), PromptMessage);

            return IsValidated;
        }

        protected internal override UIFormDataViewHolder OnCreateViewHolder(RecyclerView view, int view_type)
        {
            return new UIFormEditTextViewHolder(view.Context);
        }

        protected internal override void OnBindViewHolder(UIFormRecyclerView form_view, ViewGroup parent_view, UIFormDataViewHolder view, global::Android.Util.Size size,
            UIPadding margin)
        {
            UIFormEditTextViewHolder x = (UIFormEditTextViewHolder)view;
            // The holder calls back into this field for user edits; the Text assignment below goes
            // through the holder's setter, which does not trigger that callback.
            x.TextChangedHandler = TextChanged;
            x.SetTitleText(Title, IsMandatory);
            x.Text = Text;
            // Before the form has run validation, the prompt is passed as null, which hides it and
            // keeps the normal border.
            x.PromptMessage = form_view.ValidateInvoked ? PromptMessage : null;
            x.Filters = _Filter;
            x.Enabled = Enabled;
        }

        protected internal override bool ShouldReloadViewHolder(UIFormRecyclerView form_view, UIFormDataViewHolder view, FormViewContext context)
        {
            UIFormEditTextViewHolder x = (UIFormEditTextViewHolder)view;

            // Each known context updates only its part of the holder, other contexts change
            // nothing, and the method returns false in every case.
            if (context == nameof(Text))
                x.Text = Text;
            else if (context == nameof(PromptMessage))
                x.PromptMessage = form_view.ValidateInvoked ? PromptMessage : null;
            else if (context == nameof(Title) || context == nameof(IsMandatory))
                x.SetTitleText(Title, IsMandatory);
            else if (context == nameof(Enabled))
                x.Enabled = Enabled;

            return false;
        }

        protected virtual void TextChanged(int position, string value)
        {
            // Order matters here: the text is stored before Validate so the listeners check the
            // new value, and the validation state and prompt are updated before the value change
            // is raised.
            _Text = value;
            Validate();
            InvokeValueChanged(FormAction.Input, nameof(Text), _Text);
        }
    }
}
