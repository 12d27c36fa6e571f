/*
 * Builds the list row for a finding: a card holding category, date, user, title and description
 * labels, centred in a padded LinearLayout and limited to a maximum width. The constructor runs
 * InitLayout, InitConstraint and InitEvent in that order, because the constraints need the views
 * and ids created first and the click needs the containers. Text goes in and out through the
 * string properties, and a tap on the card content reports the row's adapter position through
 * ItemClickHandler. The nested UIImageViewHolder adds a horizontal image strip that snaps page by
 * page; its item count, ids, binding and taps are passed to the owner along with the outer row
 * position.
 */
using System;

using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;

using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.CardView.Widget;

using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;

using TELNORO.Style.Android.UIKit;
using TELNORO.Style.Android;

namespace InspectionAndroid.CustomLayout.CustomRecyclerViewHolder
{
    public class UIFindingOverviewViewHolder : UIBaseRecyclerViewHolder
    {
        public const int
            ContentTextSize = 14
        ;

        public static readonly int
            MarginX = AndroidUtilities.ToDp(20),
            MarginY = AndroidUtilities.ToDp(20),
            PaddingX = AndroidUtilities.ToDp(20),
            PaddingY = AndroidUtilities.ToDp(20),
            ItemSpacingX = AndroidUtilities.ToDp(10),
            ItemSpacingY = AndroidUtilities.ToDp(10),
            HeaderItemSpacingY = AndroidUtilities.ToDp(5),
            CardCornerRadius = AndroidUtilities.ToDp(3)
        ;

        public static readonly Android.Graphics.Color
            ContentTextColor = UITheme.Color.Content.Cell.Text,
            SuccessTextColor = UITheme.Color.Success
        ;

        /// <summary>
        /// _CardContainer limits the width. _MainContainer holds every label, and in
        /// UIImageViewHolder also the image strip, and it carries the click ripple.
        /// </summary>
        private UICardView _CardContainer;
        private ConstraintLayout _MainContainer;

        private UITextLabel _CategoryLabel, _DateLabel, _UserLabel, _TitleLabel, _DescriptionLabel;

        public virtual string CategoryText
        {
            get => _CategoryLabel.Text;
            set => _CategoryLabel.Text = value;
        }

        public virtual string CreatedText
        {
            get => _DateLabel.Text;
            set => _DateLabel.Text = value;
        }

        public virtual string UserText
        {
            get => _UserLabel.Text;
            set => _UserLabel.Text = value;
        }

        public virtual string TitleText
        {
            get => _TitleLabel.Text;
            set => _TitleLabel.Text = value;
        }

        public virtual string DescriptionText
        {
            get => _DescriptionLabel.Text;
            set => _DescriptionLabel.Text = value;
        }

        /// <summary>
        /// Receives the adapter position of the tapped row. If it is left null, taps do nothing.
        /// </summary>
        public virtual Action<int> ItemClickHandler
        {
            get; set;
        }

        /// <summary>
        /// The row itself is a LinearLayout created here and handed to the base as ItemView.
        /// max_width becomes the UICardView's width limit.
        /// </summary>
        public UIFindingOverviewViewHolder(Context context, int max_width) : base(new LinearLayout(context))
        {
            InitLayout(context, max_width);
            InitConstraint();
            InitEvent();

            return;
        }

        /// <summary>
        /// This method is virtual and is called from the constructor, so an override runs before
        /// the derived constructor body. UIImageViewHolder relies on this to create its image views
        /// here.
        /// </summary>
        protected virtual void InitLayout(Context context, int width)
        {
            var container = (LinearLayout)ItemView;

            _CardContainer = new UICardView(context, width);

            _MainContainer = new ConstraintLayout(context);

            _CategoryLabel = new UITextLabel(context);
            _DateLabel = new UITextLabel(context);
            _UserLabel = new UITextLabel(context);
            _TitleLabel = new UITextLabel(context);
            _DescriptionLabel = new UITextLabel(context);

            // The rows are spaced by padding on this outer layout rather than by a margin on the
            // card: MarginX on both sides and MarginY below. Centring keeps a card that was
            // narrowed by MaxWidth in the middle of the row.
            container.SetWidthMatchParentHeightWrapContent();
            container.SetPaddingX(MarginX);
            container.SetPaddingBottom(MarginY);
            container.SetGravity(GravityFlags.CenterHorizontal);

            _CardContainer.SetWidthMatchParentHeightWrapContent();
            _CardContainer.SetCardBackgroundColor(UITheme.Color.Content.Cell.Background);
            // The chained assignment gives the elevation, the card elevation and the corner radius
            // the same value, CardCornerRadius.
            _CardContainer.Elevation = _CardContainer.CardElevation = _CardContainer.Radius = CardCornerRadius;

            _MainContainer.SetWidthMatchParentHeightWrapContent();
            _MainContainer.SetPadding(PaddingX, PaddingY);
            // The ripple is placed on _MainContainer because that view, not the card, receives the
            // click in InitEvent.
            _MainContainer.Background = UIThemeDrawable.SolidRectangleRippleDrawable(UITheme.Color.Content.Cell.Background, UITheme.Color.Button.Ripple);

            _CategoryLabel.FontDefaultBold(ContentTextSize);
            _CategoryLabel.SetSingleLine(true);
            _CategoryLabel.SetTextColor(UITheme.Color.Theme);
            _CategoryLabel.Ellipsize = TextUtils.TruncateAt.End;

            _DateLabel.FontDefault(ContentTextSize);
            _DateLabel.SetSingleLine(true);
            // Left padding keeps the date ItemSpacingX away from the category label, whose right
            // edge is tied to the date's left edge.
            _DateLabel.SetPaddingLeft(ItemSpacingX);
            _DateLabel.SetTextColor(Color.Rgb(118, 113, 113));
            _DateLabel.Ellipsize = TextUtils.TruncateAt.End;

            _UserLabel.FontDefault(ContentTextSize);
            _UserLabel.SetSingleLine(true);
            _UserLabel.SetTextColor(Color.Rgb(118, 113, 113));
            _UserLabel.Ellipsize = TextUtils.TruncateAt.End;

            _TitleLabel.FontDefaultBold(ContentTextSize);
            _TitleLabel.SetSingleLine(true);
            _TitleLabel.SetTextColor(UITheme.Color.Theme);
            _TitleLabel.Ellipsize = TextUtils.TruncateAt.End;

            _DescriptionLabel.FontDefault(ContentTextSize);
            // The description is the only label that may wrap, to at most two lines, before it is
            // ellipsized.
            _DescriptionLabel.SetMaxLines(2);
            _DescriptionLabel.SetTextColor(ContentTextColor);
            _DescriptionLabel.Ellipsize = TextUtils.TruncateAt.End;

            _MainContainer.AddView(_CategoryLabel, _DateLabel, _UserLabel, _TitleLabel, _DescriptionLabel);

            _CardContainer.AddView(_MainContainer);

            container.AddView(_CardContainer);

            return;
        }

        protected override void InitConstraint()
        {
            // ConstraintLayout constraints refer to views by id, so the ids are set before the
            // constraint calls below and are kept distinct inside this row. UIImageViewHolder
            // continues the sequence with 108.
            _CardContainer.Id = 101;
            _MainContainer.Id = 102;

            _CategoryLabel.Id = 103;
            _DateLabel.Id = 104;
            _UserLabel.Id = 105;
            _TitleLabel.Id = 106;
            _DescriptionLabel.Id = 107;

            // Header line: the category starts at the container's left and top, and its right edge
            // is tied to the date's left edge. The date wraps its content and sits in the
            // top-right corner, aligned with the category's top.
            _CategoryLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft(_MainContainer).TopToTop(_MainContainer)
                .RightToLeft(_DateLabel)
            ;
            
            _DateLabel.SetWrapContent<ConstraintLayout.LayoutParams>().TopToTop(_CategoryLabel).RightToRight(_MainContainer);

            // User, title and description then stack downward. Each takes the left and right edges
            // of the one above, so all of them span from the category's left to the date's right.
            _UserLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft(_CategoryLabel).TopToBottom(_CategoryLabel)
                .RightToRight(_DateLabel)
            ;
            _UserLabel.SetMarginTop(HeaderItemSpacingY);

            _TitleLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft(_UserLabel).TopToBottom(_UserLabel)
                .RightToRight(_UserLabel)
            ;
            _TitleLabel.SetMarginTop(HeaderItemSpacingY);

            _DescriptionLabel.SetHeightWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft(_TitleLabel).TopToBottom(_TitleLabel)
                .RightToRight(_TitleLabel)
            ;
            _DescriptionLabel.SetMarginTop(ItemSpacingY);

            return;
        }

        protected override void InitEvent()
        {
            // AdapterPosition can be NoPosition, for example while the row is being removed, so
            // such taps are dropped instead of reporting a stale index.
            _MainContainer.Click += (s, e) => 
            {
                if (AdapterPosition != RecyclerView.NoPosition)
                {
                    ItemClickHandler?.Invoke(AdapterPosition);
                }

                return;
            };

            return;
        }

        /// <summary>
        /// Adds an image strip under the description. Every owner callback receives the outer row's
        /// AdapterPosition first and then the position of the image inside the strip.
        /// </summary>
        public class UIImageViewHolder : UIFindingOverviewViewHolder
        {
            private RecyclerView _ImageRV;
            private UIRecyclerViewAdapter _ImageAdapter;

            public virtual Func<int, int> ItemCountDelegate
            {
                get; set;
            }

            public virtual Func<int, int, int> GetItemIdDelegate
            {
                get; set;
            }

            public virtual Action<UIImageFrameViewHolder.UIPageViewHolder, int, int> OnViewHolderBindingDelegate
            {
                get; set;
            }

            public virtual Action<int, int> ImageClickHandler
            {
                get; set;
            }

            /// <summary>
            /// This body runs after the base constructor, so _ImageRV already exists from
            /// InitLayout. Using the outer recycler's pool lets image page holders be reused across
            /// rows instead of each strip keeping its own.
            /// </summary>
            public UIImageViewHolder(Context context, int max_width, RecyclerView recycler) : base(context, max_width)
            {
                _ImageRV.SetRecycledViewPool(recycler.GetRecycledViewPool());
            }

            protected override void InitLayout(Context context, int width)
            {
                // These must be created before base.InitLayout, because the base constructor calls
                // this override before any derived constructor code. The strip is added to
                // _MainContainer only after the base has created that container.
                _ImageRV = new UIRecyclerView(context);
                _ImageAdapter = new UIRecyclerViewAdapter();

                var pagerSnapHelper = new PagerSnapHelper();

                base.InitLayout(context, width);

                // With stable ids, the adapter identifies images by the values GetItemIdDelegate
                // returns.
                _ImageAdapter.HasStableIds = true;

                _ImageRV.SetLayoutManager(new LinearLayoutManager(context) { Orientation = LinearLayoutManager.Horizontal, RecycleChildrenOnDetach = true });
                _ImageRV.SetItemAnimator(new DefaultItemAnimator());
                _ImageRV.SetAdapter(_ImageAdapter);
                // Up to 20 off-screen pages are cached. The strip never takes focus and does not
                // split touches among its children. HasFixedSize tells RecyclerView that content
                // changes do not resize it; its height comes from UIRecyclerView.OnMeasure.
                _ImageRV.SetItemViewCacheSize(20);
                _ImageRV.FocusableInTouchMode = _ImageRV.MotionEventSplittingEnabled = _ImageRV.Focusable = false;
                _ImageRV.HasFixedSize = true;

                // Makes scrolling settle on one image page at a time.
                pagerSnapHelper.AttachToRecyclerView(_ImageRV);

                _MainContainer.AddView(_ImageRV);

                return;
            }

            protected override void InitConstraint()
            {
                base.InitConstraint();

                _ImageRV.Id = 108;

                // The strip spans the description's width and sits ItemSpacingY below it.
                _ImageRV.SetWidthMatchParent<ConstraintLayout.LayoutParams>().LeftToLeft(_DescriptionLabel).TopToBottom(_DescriptionLabel)
                    .RightToRight(_DescriptionLabel)
                ;
                _ImageRV.SetMarginTop(ItemSpacingY);

                return;
            }

            protected override void InitEvent()
            {
                base.InitEvent();

                // The lambdas read AdapterPosition each time they are called, so they always use
                // the row's current position. With no delegate set, the strip has zero items and
                // every id is 0.
                _ImageAdapter.ItemCountDelegate = () => ItemCountDelegate?.Invoke(AdapterPosition) ?? 0;
                _ImageAdapter.GetItemIdDelegate = (p) => GetItemIdDelegate?.Invoke(AdapterPosition, p) ?? 0;
                // Every image uses view type 100, which is the key its holders are stored under in
                // the shared recycled pool.
                _ImageAdapter.GetItemViewTypeDelegate = (p) => 100;

                _ImageAdapter.OnCreateViewHolderDelegate = (p, v) =>
                {
                    // Each page fills the strip in both directions, so one image occupies the
                    // whole visible strip.
                    var viewHolder = new UIImageFrameViewHolder.UIPageViewHolder(ItemView.Context, ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

                    return viewHolder;
                };

                _ImageAdapter.OnViewHolderBinding += ImageAdapter_OnViewHolderBinding;

                return; 
            }

            /// <summary>
            /// The cast holds because OnCreateViewHolderDelegate only ever creates UIPageViewHolder
            /// instances.
            /// </summary>
            private void ImageAdapter_OnViewHolderBinding(RecyclerView.ViewHolder view, int position)
            {
                var viewHolder = (UIImageFrameViewHolder.UIPageViewHolder)view;

                OnViewHolderBindingDelegate?.Invoke(viewHolder, AdapterPosition, position);

                // The page's click handler is reassigned on every bind, so it forwards the tap
                // with this row's current position. Taps are dropped while the row has no
                // position.
                viewHolder.ItemClickHandler = p =>
                {
                    if (AdapterPosition != RecyclerView.NoPosition)
                    {
                        ImageClickHandler?.Invoke(AdapterPosition, p);
                    }

                    return;
                };

                return;
            }

            /// <summary>
            /// Makes the inner adapter query the count, ids and bindings again through the
            /// delegates.
            /// </summary>
            public virtual void NotifyDataSetChanged()
            {
                _ImageAdapter.NotifyDataSetChanged();

                return;
            }
        }

        /// <summary>
        /// A CardView whose measured width never goes beyond MaxWidth.
        /// </summary>
        public class UICardView : CardView
        {
            public virtual int MaxWidth
            {
                get; set;
            }

            public UICardView(Context context, int max_width) : base(context)
            {
                MaxWidth = max_width;

                return;
            }

            protected override void OnMeasure(int width, int height)
            {
                // MakeMeasureSpec with the Unspecified mode, which is zero, strips the mode bits
                // and leaves only the spec's size. For example, a parent offering EXACTLY 1200
                // with MaxWidth 900 gives EXACTLY 900, while an offer of 800 passes unchanged.
                if (MeasureSpec.MakeMeasureSpec(width, MeasureSpecMode.Unspecified) > MaxWidth)
                {
                    width = MeasureSpec.MakeMeasureSpec(MaxWidth, MeasureSpec.GetMode(width));
                }

                base.OnMeasure(width, height);

                return;
            }
        }

        public class UIRecyclerView : RecyclerView
        {
            public UIRecyclerView(Context context) : base(context)
            {
            }

            protected override void OnMeasure(int width, int height)
            {
                // The height spec is forced to 45% of the width's size and takes the width's mode.
                // A width of 1000 gives a height of 450, whatever the parent asked for.
                height = MeasureSpec.MakeMeasureSpec((int)(MeasureSpec.MakeMeasureSpec(width, MeasureSpecMode.Unspecified) * 0.45), MeasureSpec.GetMode(width));

                base.OnMeasure(width, height);

                return;
            }
        }
    }
}
