/*
 * A yes/no radio input item for a RecyclerView input list. RadioBooleanInputData holds the two
 * labels, a nullable value and a deselect flag, and its nested view holder shows them as two
 * side-by-side radio buttons. Label and flag setters notify through OnViewPropertyChanged, while
 * Value notifies through OnPropertyChanged. On bind, the data pushes its state into the holder and
 * hands over CheckedChanged as the callback. A tap in the holder works out the new value, shows
 * it, and reports it with the adapter position so the data can store it and raise an input change.
 */
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using TELNORO.Style.Android;
using TELNORO.Style.Android.UIKit;
using System;

namespace InspectionAndroid.CustomLayout.ThemeInputCollection
{
    public class RadioBooleanInputData : InputData
    {
        private string _TrueText;
        private string _FalseText;
        /// <summary>
        /// Null means no choice has been made; the holder then checks neither radio.
        /// </summary>
        private bool? _Value;
        private bool _AllowDeselect;

        public virtual string TrueText
        {
            get => _TrueText;
            set => OnViewPropertyChanged(nameof(TrueText), _TrueText = value);
        }

        public virtual string FalseText
        {
            get => _FalseText;
            set => OnViewPropertyChanged(nameof(FalseText), _FalseText = value);
        }

        public virtual bool? Value
        {
            get => _Value;
            set => OnPropertyChanged(nameof(Value), _Value = value);
        }

        public virtual bool AllowDeselect
        {
            get => _AllowDeselect;
            set => OnViewPropertyChanged(nameof(AllowDeselect), _AllowDeselect = value);
        }

        public override int ItemTypeId => 70;

        public RadioBooleanInputData(string true_text, string false_text)
        {
            TrueText = true_text;
            FalseText = false_text;
        }

        public override UIInputViewHolder OnCreateViewHolder(Android.Views.ViewGroup view)
        {
            return new UIRadioBooleanInputViewHolder(view.Context);
        }

        /// <summary>
        /// property_name is not used, so every bind copies the whole state. Setting h.Value only
        /// changes Checked, which does not raise Click, so binding never calls back into
        /// CheckedChanged.
        /// </summary>
        public override void OnViewHolderBinding(RecyclerView.ViewHolder view, string property_name)
        {
            UIRadioBooleanInputViewHolder h = (UIRadioBooleanInputViewHolder)view;

            h.CheckedChangedHandler = CheckedChanged;
            h.TrueText = TrueText;
            h.FalseText = FalseText;
            h.Value = Value;
            h.AllowDeselect = AllowDeselect;
            h.Enabled = Enabled;
        }

        /// <summary>
        /// Writes the _Value field rather than the Value property, so only OnInputPropertyChanged
        /// is raised and the setter's OnPropertyChanged is not. The position argument is not used.
        /// </summary>
        protected void CheckedChanged(int position, bool? value)
        {
            OnInputPropertyChanged
                (nameof(Value), _Value = value);
        }

        /// <summary>
        /// Create class conversion for accessing display value
        /// </summary>
        public static implicit operator bool?(RadioBooleanInputData data)
        { return data.Value; }

        public class UIRadioBooleanInputViewHolder : UIInputViewHolder
        {
            /// <summary>
            /// Each radio gets half of 10dp as a margin on the side facing the other, so together
            /// they leave a 10dp gap between them.
            /// </summary>
            public static readonly int ItemSpacingX = AndroidUtilities.ToDp(10) / 2;
            public static int RadioButtonSpacingY = AndroidUtilities.ToDp(2);

            protected Android.Widget.RadioButton _TrueRadio;
            protected Android.Widget.RadioButton _FalseRadio;
            private bool? _Value;

            public virtual string TrueText
            {
                get => _TrueRadio.Text;
                set => _TrueRadio.Text = value;
            }

            public virtual string FalseText
            {
                get => _FalseRadio.Text;
                set => _FalseRadio.Text = value;
            }

            public virtual bool? Value
            {
                get => _Value;
                // Assigning true checks only the true radio, false checks only the false radio,
                // and null unchecks both.
                set
                {
                    _TrueRadio.Checked = (_Value = value) == true;
                    _FalseRadio.Checked = value == false;
                }
            }

            public virtual bool AllowDeselect { get; set; }

            /// <summary>
            /// The getter reads only the true radio. The setter keeps both radios in the same
            /// state.
            /// </summary>
            public override bool Enabled
            {
                get => _TrueRadio.Enabled;

                set => _TrueRadio.Enabled = _FalseRadio.Enabled = value;
            }

            /// <summary>
            /// Invoke callback when radio input created value changed
            /// </summary>
            public virtual Action<int, bool?> CheckedChangedHandler { get; set; }

            public UIRadioBooleanInputViewHolder(Android.Content.Context context) : base(context) { }

            protected override void InitLayout(Android.Content.Context context, ConstraintLayout view)
            {
                _TrueRadio = new Android.Widget.RadioButton(context);
                _FalseRadio = new Android.Widget.RadioButton(context);

                view.SetWidthMatchParentHeightWrapContent();
                view.SetBackgroundColor(Android.Graphics.Color.Transparent);

                _TrueRadio.SetPaddingY(RadioButtonSpacingY);
                _TrueRadio.FontDefault(14);
                _TrueRadio.SetSingleLine(true);
                _TrueRadio.SetTextColor(new UIColorState(UITheme.Color.EditText.Textbox.Text, UIControlState.Enabled)
                    .SetColor(UITheme.Color.EditText.Textbox.TextDisabled, UIControlState.Disabled)
                    .ToColorStateList());
                _TrueRadio.Ellipsize = Android.Text.TextUtils.TruncateAt.End;

                _FalseRadio.SetPaddingY(RadioButtonSpacingY);
                _FalseRadio.FontDefault(14);
                _FalseRadio.SetSingleLine(true);
                _FalseRadio.SetTextColor(new UIColorState(UITheme.Color.EditText.Textbox.Text, UIControlState.Enabled)
                    .SetColor(UITheme.Color.EditText.Textbox.TextDisabled, UIControlState.Disabled)
                    .ToColorStateList());
                _FalseRadio.Ellipsize = Android.Text.TextUtils.TruncateAt.End;

                view.AddView(_TrueRadio, _FalseRadio);
            }

            protected override void InitConstraint()
            {
                // The constraints below refer to these views by id, so each radio is given its own
                // id before the constraints are set.
                _TrueRadio.Id = 101;
                _FalseRadio.Id = 102;

                // The true radio is tied to the parent's left edge and to the false radio, and the
                // false radio to the true radio and the parent's right edge. This forms a
                // horizontal chain that shares the row's width between the two.
                _TrueRadio.SetHeightWrapContent<ConstraintLayout.LayoutParams>()
                    .LeftToLeft(ItemView)
                    .TopToTop(ItemView)
                    .RightToLeft(_FalseRadio);
                _TrueRadio.SetMarginRight(ItemSpacingX);

                _FalseRadio.SetHeightWrapContent<ConstraintLayout.LayoutParams>()
                    .LeftToRight(_TrueRadio)
                    .TopToTop(_TrueRadio)
                    .RightToRight(ItemView);
                _FalseRadio.SetMarginLeft(ItemSpacingX);
            }

            protected override void InitEvent()
            {
                // Using Click instead of a checked-change event means the handler runs only when
                // the user taps, not when a bind sets Checked.
                _TrueRadio.Click += TrueRadio_Click;
                _FalseRadio.Click += FalseRadio_Click;
            }

            protected virtual void TrueRadio_Click(object sender, EventArgs e)
            {
                // Taps are ignored while the holder has no adapter position. Otherwise the new
                // value is true, except when the value is already true and AllowDeselect is set,
                // in which case it becomes null. For example, with AllowDeselect false, tapping an
                // already selected true option keeps it true.
                if (AdapterPosition != RecyclerView.NoPosition
                    && CheckedChangedHandler is var handler
                    && handler is not null) handler(AdapterPosition, (Value = ((_Value is not true) || !AllowDeselect) ? true : null));
            }
            /// <summary>
            /// Mirrors the true radio's handler: a tap yields false, or null when the value is
            /// already false and AllowDeselect is set.
            /// </summary>
            protected virtual void FalseRadio_Click(object sender, EventArgs e)
            {
                if (AdapterPosition != RecyclerView.NoPosition 
                    && CheckedChangedHandler is var handler
                    && handler is not null) handler(AdapterPosition, (Value = ((_Value is not false) || !AllowDeselect) ? false : null));
            }
        }
    }
}
