/*
 * Adds a title, with an optional red mandatory asterisk, above the true/false radio pair. Title
 * and IsMandatory tell the view when they change. Binding runs the base radio binding first and
 * then writes the title. The view holder adds the title label before the base buttons and places
 * the buttons in a row under it.
 */
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using Android.Text;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using TELNORO.Style.Android;
using TELNORO.Style.Android.UIKit;

namespace InspectionAndroid.CustomLayout.ThemeInputCollection
{
    /// <summary>
    /// A true/false radio pair with a title above it, as the other form inputs have.
    /// </summary>
    public class TitleRadioBooleanInputData : RadioBooleanInputData
    {
        private string _Title;
        private bool _IsMandatory;

        public virtual string Title
        {
            get => _Title;
            // The assignment runs first, and its result, the new title, is what
            // OnViewPropertyChanged receives.
            set => OnViewPropertyChanged(nameof(Title), _Title = value);
        }

        public virtual bool IsMandatory
        {
            get => _IsMandatory;
            set => OnViewPropertyChanged(nameof(IsMandatory), _IsMandatory = value);
        }

        public override int ItemTypeId => 71;

        public TitleRadioBooleanInputData(string title, bool mandatory, string true_text, string false_text)
            : base(true_text, false_text)
        {
            // The constructor writes the fields directly, so building the item raises no change
            // notification.
            _Title = title;
            _IsMandatory = mandatory;
        }

        public override UIInputViewHolder OnCreateViewHolder(Android.Views.ViewGroup view)
        {
            return new UITitleRadioBooleanInputViewHolder(view.Context);
        }

        public override void OnViewHolderBinding(RecyclerView.ViewHolder view, string property_name)
        {
            // The cast assumes the holder came from OnCreateViewHolder above; any other holder
            // type throws InvalidCastException.
            base.OnViewHolderBinding(view, property_name);
            ((UITitleRadioBooleanInputViewHolder)view).SetTitleText(Title, IsMandatory);
        }

        public class UITitleRadioBooleanInputViewHolder : UIRadioBooleanInputViewHolder
        {
            private UITextLabel _TitleLabel;

            /// <summary>
            /// Reads back what the label shows, so a mandatory title comes back with its leading "*
            /// ".
            /// </summary>
            public virtual string TitleText => _TitleLabel.Text;

            public UITitleRadioBooleanInputViewHolder(Android.Content.Context context) : base(context) { }

            protected override void InitLayout(Android.Content.Context context, ConstraintLayout view)
            {
                _TitleLabel = new UITextLabel(context);
                _TitleLabel.FontDefaultBold(14);
                _TitleLabel.SetTextColor(UITheme.Color.EditText.Title.ToColorStateList());

                // The title is added before the buttons, which the base layout adds.
                view.AddView(_TitleLabel);

                base.InitLayout(context, view);
            }

            protected override void InitConstraint()
            {
                // Fixed ids let the constraints refer to each view; they only have to be distinct
                // inside this row's layout.
                _TrueRadio.Id = 101;
                _FalseRadio.Id = 102;
                _TitleLabel.Id = 103;

                _TitleLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>()
                    .LeftToLeft(ItemView)
                    .TopToTop(ItemView)
                    .RightToRight(ItemView);

                // The buttons are chained left to right under the title, as in the plain radio row.
                _TrueRadio.SetHeightWrapContent<ConstraintLayout.LayoutParams>()
                    .LeftToLeft(ItemView)
                    .TopToBottom(_TitleLabel)
                    .RightToLeft(_FalseRadio);
                // Each button takes an ItemSpacingX margin toward the other, so the gap between
                // them is twice ItemSpacingX.
                _TrueRadio.SetMarginRight(ItemSpacingX);
                // Reuses the text input's title spacing, so the gap under this title matches the
                // text rows.
                _TrueRadio.SetMarginTop(TextInputData.UITextInputViewHolder.TitleSpacing);

                _FalseRadio.SetHeightWrapContent<ConstraintLayout.LayoutParams>()
                    .LeftToRight(_TrueRadio)
                    .TopToTop(_TrueRadio)
                    .RightToRight(ItemView);
                _FalseRadio.SetMarginLeft(ItemSpacingX);
            }

            public virtual void SetTitleText(string value, bool mandatory)
            {
                // A plain title is set as ordinary text, so the HTML form from an earlier
                // mandatory bind is replaced.
                if (!mandatory)
                {
                    _TitleLabel.Text = value;
                    return;
                }
                // Mandatory titles are rendered from HTML so only the leading asterisk is red.
                _TitleLabel.SetText(Html.FromHtml("<span style=\"color:red\">*</span> " + value, FromHtmlOptions.ModeCompact), TextView.BufferType.Normal);
            }
        }
    }
}
