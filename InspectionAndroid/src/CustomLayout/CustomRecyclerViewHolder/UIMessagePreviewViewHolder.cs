/*
 * Builds a full-page black slider page whose only content is a grey message, centred both across
 * and down. The screen sets the text through MessageText.
 */
using Android.Content;
using Android.Framework.Core.Extension;
using Android.Graphics;
using Android.Views;
using AndroidX.ConstraintLayout.Widget;
using TELNORO.Style.Android;
using TELNORO.Style.Android.UIKit;

namespace InspectionAndroid.CustomLayout.CustomRecyclerViewHolder
{
    /// <summary>
    /// One page of the media preview's slider for a file that cannot be shown: a message in the
    /// middle of the page, such as "File not found".
    /// </summary>
    public class UIMessagePreviewViewHolder : TELNORO.Style.Android.UIKit.UIBaseRecyclerViewHolder
    {
        public const int ContentTextSize = 18;

        public static readonly int PaddingX = 25.ToDp();

        private UITextLabel _MessageLabel;

        public virtual string MessageText
        {
            get => _MessageLabel.Text;
            set => _MessageLabel.Text = value;
        }

        public UIMessagePreviewViewHolder(Context context)
            : base(context) {}

        protected override void InitLayout(Context context, ConstraintLayout view)
        {
            _MessageLabel = new UITextLabel(context);

            view.SetMatchParent();
            view.SetBackgroundColor(Color.Black);

            // The horizontal padding keeps a long message, which wraps onto more lines, 25dp away
            // from the page's sides.
            _MessageLabel.SetPaddingX(PaddingX);
            _MessageLabel.FontDefault(ContentTextSize);
            _MessageLabel.SetTextColor(UITheme.Color.Disabled);
            // Center gravity centres each wrapped line within the label's full width.
            _MessageLabel.Gravity = GravityFlags.Center;

            view.AddView(_MessageLabel);
        }

        protected override void InitConstraint()
        {
            _MessageLabel.Id = 101;

            // A width of 0 between the left and right edges stretches the label across the page.
            // Its wrapped height, constrained to the top and bottom, keeps it at the vertical
            // middle.
            _MessageLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>(0).LeftToLeft(ItemView).TopToTop(ItemView).RightToRight(ItemView)
                .BottomToBottom(ItemView);
        }
    }
}
