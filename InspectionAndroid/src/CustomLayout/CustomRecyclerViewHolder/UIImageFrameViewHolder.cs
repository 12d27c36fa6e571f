using System;

using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;

using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;

using Android.Framework.Core.Extension;

using TELNORO.Mobile.Inspection;
using TELNORO.Mobile.Inspection.Models;
using TELNORO.Style.Android.UIKit;
using TELNORO.Style.Android;

namespace InspectionAndroid.CustomLayout.CustomRecyclerViewHolder
{
    /// <summary>
    /// Frame of a fixed size for one attached document: its thumbnail, cropped to fill the frame,
    /// and an icon in the middle for what a thumbnail cannot show (a video's play mark, an audio
    /// or other file, a missing file).
    /// </summary>
    public class UIImageFrameViewHolder : UIBaseRecyclerViewHolder
    {
        public const int
            IconTextSize = 25
        ;

        /// <summary>
        /// Space around the image inside the frame; the selection frame shows its border in it.
        /// </summary>
        public static readonly int
            Padding = AndroidUtilities.ToDp(3)
        ;

        public static readonly Color
            PlaceholderColor = UITheme.Color.Toolbar.Background,
            IconColor = UITheme.Color.Theme
        ;

        private ImageView _ImageView;
        private UITextLabel _IconLabel;

        public virtual Action<int> ItemClickHandler
        {
            get; set;
        }

        /// <summary>
        /// width and height are the frame's size in pixels, or ViewGroup.LayoutParams.MatchParent
        /// to follow the list.
        /// </summary>
        public UIImageFrameViewHolder(Context context, int width, int height) : base(new ConstraintLayout(context))
        {
            InitLayout(context, width, height);
            InitConstraint();
            InitEvent();

            return;
        }

        protected virtual void InitLayout(Context context, int width, int height)
        {
            var container = (ConstraintLayout)ItemView;

            _ImageView = new ImageView(context);
            _IconLabel = new UITextLabel(context);

            container.SetLayoutParams(width, height);

            _ImageView.SetBackgroundColor(PlaceholderColor);
            _ImageView.SetScaleType(ImageView.ScaleType.CenterCrop);

            _IconLabel.FontAwesomeProLight(IconTextSize);
            _IconLabel.SetTextColor(IconColor);
            _IconLabel.Gravity = GravityFlags.Center;
            _IconLabel.Visibility = ViewStates.Gone;

            container.AddView(_ImageView, _IconLabel);

            return;
        }

        protected override void InitConstraint()
        {
            _ImageView.Id = 101;
            _IconLabel.Id = 102;

            // The image fills the frame inside its padding; the icon is centred over it.
            _ImageView.SetLayoutParams<ConstraintLayout.LayoutParams>(0, 0).LeftToLeft(ItemView).TopToTop(ItemView).RightToRight(ItemView)
                .BottomToBottom(ItemView)
            ;

            _IconLabel.SetWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft(ItemView).TopToTop(ItemView).RightToRight(ItemView)
                .BottomToBottom(ItemView)
            ;

            return;
        }

        protected override void InitEvent()
        {
            // Taps made while the frame has no adapter position are ignored.
            ItemView.Click += (s, e) =>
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
        /// thumbnail is one of the document's THUMBNAIL_* files, null when it has none. An image
        /// without thumbnails (one too small to be scaled down) shows the image itself. The icon
        /// tells a missing file, a video (over its thumbnail), an audio file or any other file;
        /// an image shows none.
        /// </summary>
        public virtual void SetImage(DOCUMENT document, string thumbnail)
        {
            var image = document.EXISTED && document.MIME_TYPE == DocumentManager.ImageMimeType;
            var path = thumbnail ?? (image ? document.PATH : null);

            _ImageView.SetImageBitmap(path == null ? null : UIImagePreviewViewHolder.DecodeImage(path, DocumentManager.ThumbnailHigh));

            string icon;
            if (!document.EXISTED)
            {
                icon = UITheme.TextIcon.FontAwesome.FILE_TIMES;
            }
            else if (document.MIME_TYPE == DocumentManager.VideoMimeType)
            {
                icon = UITheme.TextIcon.FontAwesome.PLAY;
            }
            else if (document.MIME_TYPE == DocumentManager.AudioMimeType)
            {
                icon = UITheme.TextIcon.FontAwesome.MICROPHONE;
            }
            else if (!image)
            {
                icon = UITheme.TextIcon.FontAwesome.FILE;
            }
            else
            {
                icon = null;
            }

            _IconLabel.Text = icon;
            _IconLabel.Visibility = icon == null ? ViewStates.Gone : ViewStates.Visible;

            return;
        }

        /// <summary>
        /// Page of a finding card's image row: the frame with the page number, such as "1/3", in
        /// its bottom-right corner.
        /// </summary>
        public class UIPageViewHolder : UIImageFrameViewHolder
        {
            public const int
                PageTextSize = 12
            ;

            public static readonly int
                PageMargin = AndroidUtilities.ToDp(8),
                PagePaddingX = AndroidUtilities.ToDp(8),
                PagePaddingY = AndroidUtilities.ToDp(2)
            ;

            private UITextLabel _PageLabel;

            public virtual string PageText
            {
                get => _PageLabel.Text;
                set => _PageLabel.Text = value;
            }

            public UIPageViewHolder(Context context, int width, int height) : base(context, width, height)
            {
            }

            protected override void InitLayout(Context context, int width, int height)
            {
                base.InitLayout(context, width, height);

                _PageLabel = new UITextLabel(context);

                _PageLabel.FontDefault(PageTextSize);
                _PageLabel.SetSingleLine(true);
                _PageLabel.SetTextColor(Color.White);
                _PageLabel.SetPadding(PagePaddingX, PagePaddingY);
                _PageLabel.Background = UIThemeDrawable.SolidRectangleDrawable(10, new Color(0, 0, 0, 150));

                ((ConstraintLayout)ItemView).AddView(_PageLabel);

                return;
            }

            protected override void InitConstraint()
            {
                base.InitConstraint();

                _PageLabel.Id = 103;

                _PageLabel.SetWrapContent<ConstraintLayout.LayoutParams>().RightToRight(ItemView).BottomToBottom(ItemView);
                _PageLabel.SetMargin(0, 0, PageMargin, PageMargin);

                return;
            }
        }

        /// <summary>
        /// Thumbnail of the media preview's strip: the frame with a border in the theme colour
        /// while its document is the one shown in the slider.
        /// </summary>
        public class UISelectionViewHolder : UIImageFrameViewHolder
        {
            public virtual bool ItemSelected
            {
                get => ItemView.Selected;
                set
                {
                    ItemView.Selected = value;
                    ItemView.SetBackgroundColor(value ? UITheme.Color.Theme : Color.Transparent);
                }
            }

            public UISelectionViewHolder(Context context, int width, int height) : base(context, width, height)
            {
            }

            protected override void InitLayout(Context context, int width, int height)
            {
                base.InitLayout(context, width, height);

                // The border is the frame's own background, seen through its padding around the
                // image.
                ItemView.SetPadding(Padding);
                ItemView.SetBackgroundColor(Color.Transparent);

                return;
            }
        }
    }
}
