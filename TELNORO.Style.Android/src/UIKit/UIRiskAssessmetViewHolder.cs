/*
 * Builds one card row in a RecyclerView list. The row is a bordered, rippling container holding a
 * bold title, a description, a date and a small risk label, with a narrow coloured strip on its
 * left. InitLayout creates and styles the views. InitConstraint gives them ids and pins them to
 * each other. InitEvent forwards taps. InitConstraint reads fields that InitLayout creates, so it
 * only works after InitLayout has run. The text properties write straight into the labels, and a
 * tap reports the row's adapter position to ItemClickHandler.
 */
using System;

using Android.Content;
using Android.Graphics;
using Android.Widget;

using TELNORO.Style.Android;

using AndroidX.ConstraintLayout.Widget;
using Android.Framework.Core.Extension;
using Android.Runtime;
using Android.Views;

namespace TELNORO.Style.Android.UIKit
{
    public class UIRiskAssessmetViewHolder : UIBaseRecyclerViewHolder
    {
        /// <summary>
        /// These sizes go through AndroidUtilities.ToDp once, when the class is first used. The
        /// strip is CategoryWidth wide, and Spacing is both the strip's left margin and the gap
        /// between stacked labels.
        /// </summary>
        public static readonly int CategoryWidth = AndroidUtilities.ToDp(10);
        public static readonly int CardCornerRadius = AndroidUtilities.ToDp(3);
        public static readonly int Spacing = AndroidUtilities.ToDp(10);

        private ConstraintLayout _ContentContainer;
        private View _CategoryView;
        private UITextLabel _TitleLabel;
        private UITextLabel _DescrptionLabel;
        private UITextLabel _DateLabel;
        private UITextLabel _RiskCategory;
        
        private UISeparator _Separator;

        public virtual string TitleText
        {
            get => _TitleLabel.Text;
            set => _TitleLabel.Text = value;
        }

        public virtual string DescriptionText
        {
            get => _DescrptionLabel.Text;
            set => _DescrptionLabel.Text = value;
        }

        public virtual string DateText
        {
            get => _DateLabel.Text;
            set => _DateLabel.Text = value;
        }

        /// <summary>
        /// RiskText and RiskCategory read and write the same label, so a value set through one
        /// shows through the other.
        /// </summary>
        public virtual string RiskText
        {
            get => _RiskCategory.Text;
            set => _RiskCategory.Text = value;
        }

        /// <summary>
        /// Whatever number is assigned, the setter paints the strip in UITheme.Color.Success.
        /// </summary>
        public virtual int CategoryPosition
        {
            set
            {
                _CategoryView.SetBackgroundColor(UITheme.Color.Success);
            }
        }
        
        /// <summary>
        /// Whatever number is assigned, the setter paints the risk label's background blue.
        /// </summary>
        public virtual int RiskCategoryView
        {
            set
            {
                _RiskCategory.SetBackgroundColor(Color.Blue);
            }
        }
        public virtual string RiskCategory
        {
            get => _RiskCategory.Text;
            set => _RiskCategory.Text = value;
        }
        
        /// <summary>
        /// Called with the adapter position and true when the card is tapped. It may stay null,
        /// because the call uses ?.
        /// </summary>
        public virtual Action<int, bool> ItemClickHandler { get; set; }

        public UIRiskAssessmetViewHolder(Context context) : base(context)
        { }

        protected override void InitLayout(Context context, ConstraintLayout view)
        {
            _ContentContainer = new ConstraintLayout(context);
            _CategoryView = new View(context);
            _TitleLabel = new UITextLabel(context);
            _DescrptionLabel = new UITextLabel(context);
            _DateLabel = new UITextLabel(context);
            _RiskCategory = UIThemeLabel.RectangleSmall(context, Color.Black, Color.Rgb(255, 239, 129));
            
            view.SetWidthMatchParentHeightWrapContent();
            view.SetDpPadding(10, 10);
            
            _ContentContainer.SetDpPadding(25, 25);
            _ContentContainer.Background = UIThemeDrawable.SolidStrokeRectangleRippleDrawable(CardCornerRadius, UITheme.Size.BorderWidth, Color.WhiteSmoke, Color.Transparent);

            UIThemeFont.FontDefaultBold(_TitleLabel, 20);
            _TitleLabel.SetTextColor(UITheme.Color.Theme);

            UIThemeFont.FontDefault(_DescrptionLabel, 15);
            _DescrptionLabel.SetTextColor(UITheme.Color.EditText.Textbox.Text);

            UIThemeFont.FontDefault(_DateLabel, 20);
            _DateLabel.SetTextColor(UITheme.Color.Theme);

            _ContentContainer.AddView(_TitleLabel, _DescrptionLabel, _DateLabel, _RiskCategory);
            
            // The strip comes after the container, and ViewGroup draws later children on top, so
            // the strip stays visible over the card's left edge.
            view.AddView(_ContentContainer , _CategoryView);
        }

        protected override void InitConstraint()
        {
            // ConstraintLayout links views by id, so these ids must be set before the constraint
            // calls below refer to the views.
            _CategoryView.Id = 101;
            _ContentContainer.Id = 102;
            _TitleLabel.Id = 103;
            _DescrptionLabel.Id = 104;
            _DateLabel.Id = 105;
            
            // Height 0 in ConstraintLayout means match-constraint. The strip therefore runs from
            // the item's top to the container's bottom and always matches the card's height.
            _CategoryView.SetLayoutParams<ConstraintLayout.LayoutParams>(CategoryWidth, 0)
                .LeftToLeft(ItemView)
                .TopToTop(ItemView)
                .BottomToBottom(_ContentContainer);
            _CategoryView.SetMarginLeft(Spacing);
            // The container's left edge is tied to the strip's left edge, so the card starts under
            // the strip rather than beside it.
            _ContentContainer.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0)
                .LeftToLeft(_CategoryView)
                .TopToTop(ItemView)
                .RightToRight(ItemView);
            
            _TitleLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0)
                .LeftToLeft(_ContentContainer)
                .TopToTop(_ContentContainer)
                .RightToRight(_ContentContainer);
            
            _DescrptionLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0)
                .LeftToLeft(_TitleLabel)
                .TopToBottom(_TitleLabel)
                .RightToRight(_TitleLabel);
            _DescrptionLabel.SetMarginTop(Spacing);
            
            _DateLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0)
                .LeftToLeft(_DescrptionLabel)
                .TopToBottom(_DescrptionLabel)
                .RightToRight(_DescrptionLabel);
            _DateLabel.SetMarginTop(Spacing);
            
            // The risk label sits at the top-right of the date label and shares its line, so long
            // date text can run under it.
            _RiskCategory.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0)
                .TopToTop(_DateLabel)
                .RightToRight(_DateLabel);
            
        }

        protected override void InitEvent()
        {
            _ContentContainer.Click += (s, e) =>
            {
                // -1 is RecyclerView.NoPosition, reported while the holder is unbound or its item
                // is being removed. Skipping it keeps the handler from getting an invalid index.
                if (AdapterPosition != -1)
                {
                    ItemClickHandler?.Invoke(AdapterPosition, true);
                }
            };
        }
    }
}
