using Android.Content;
using Android.Framework.Core.Extension;
using Android.Graphics;
using Android.Text;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using TELNORO.Style.Android;
using TELNORO.Style.Android.UIKit;

namespace InspectionAndroid.CustomLayout.ThemeInputCollection
{
    /// <summary>
    /// A read-only text row. In marquee mode the text stays on one line and scrolls sideways when it
    /// is too long; otherwise it wraps.
    /// </summary>
    public class LabelData : InputData
    {
        private string _Text;

        public virtual string Text
        {
            get => _Text;
            set => OnViewPropertyChanged(nameof(Text), _Text = value);
        }

        /// <summary>
        /// Text size in sp; only set by the constructor.
        /// </summary>
        public virtual int Size { get; }

        public virtual bool MarqueeMode { get; }

        public override int ItemTypeId => 80;

        public LabelData(int Size = 14, bool MarqueeMode = false)
        {
            this.Size = Size;
            this.MarqueeMode = MarqueeMode;
        }

        public override UIInputViewHolder OnCreateViewHolder(Android.Views.ViewGroup view)
        {
            return new UILabelViewHolder(view.Context);
        }

        public override void OnViewHolderBinding(RecyclerView.ViewHolder view, string property_name)
        {
            var holder = (UILabelViewHolder)view;
            // Size and mode are set on every bind, since a recycled holder may have shown another
            // label.
            holder.TextSize = Size;
            holder.MarqueeMode = MarqueeMode;
            holder.Text = Text;
            holder.Enabled = Enabled;
        }

        public static implicit operator string(LabelData data) => data.Text;

        public class UILabelViewHolder : UIInputViewHolder
        {
            private UITextLabel _TextLabel;

            public virtual string Text
            {
                get => _TextLabel.Text;
                set => _TextLabel.Text = value;
            }

            public virtual float TextSize
            {
                get => _TextLabel.TextSize;
                set => _TextLabel.TextSize = value;
            }

            public virtual bool MarqueeMode
            {
                get => _TextLabel.Selected;
                set
                {
                    _TextLabel.SetSingleLine(value);
                    _TextLabel.Ellipsize = value ? TextUtils.TruncateAt.Marquee : null;
                    // A marquee only runs on a selected view.
                    _TextLabel.Selected = value;
                }
            }

            public override bool Enabled
            {
                get => _TextLabel.Enabled;
                set => _TextLabel.Enabled = value;
            }

            public UILabelViewHolder(Context context) : base(context) { }

            protected override void InitLayout(Context context, ConstraintLayout view)
            {
                _TextLabel = new UITextLabel(context);

                view.SetWidthMatchParentHeightWrapContent();
                view.SetBackgroundColor(Color.Transparent);

                _TextLabel.FontDefault(14);
                _TextLabel.SetTextColor(UITheme.Color.Content.Cell.Text);

                view.AddView(_TextLabel);
            }

            protected override void InitConstraint()
            {
                // Fixed id for the constraint calls below; unique only within this holder.
                _TextLabel.Id = 101;
                _TextLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>()
                    .LeftToLeft(ItemView)
                    .TopToTop(ItemView)
                    .RightToRight(ItemView);
            }
        }
    }
}
