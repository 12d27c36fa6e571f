using System;
using Android.Content;
using Android.Framework.Core.Extension;
using Android.Graphics;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;

namespace InspectionAndroid.CustomLayout.CustomRecyclerViewHolder
{
    /// <summary>
    /// One page of the media preview's slider that shows an image file whole, fitted inside the
    /// page on a black background.
    /// </summary>
    public class UIImagePreviewViewHolder : TELNORO.Style.Android.UIKit.UIBaseRecyclerViewHolder
    {
        /// <summary>
        /// Longest side, in pixels, that an image is decoded at; larger files are decoded at a
        /// power-of-two fraction of their size, so a 4000x3000 photo comes out at 2000x1500.
        /// </summary>
        public const int MaxImageSize = 2048;

        private ImageView _ImageView;

        public UIImagePreviewViewHolder(Context context)
            : base(context) {}

        protected override void InitLayout(Context context, ConstraintLayout view)
        {
            _ImageView = new ImageView(context);

            view.SetMatchParent();
            view.SetBackgroundColor(Color.Black);

            _ImageView.SetScaleType(ImageView.ScaleType.CenterInside);

            view.AddView(_ImageView);
        }

        protected override void InitConstraint()
        {
            _ImageView.Id = 101;

            // A size of 0 x 0 with all four edges constrained makes the image fill the page.
            _ImageView.SetLayoutParams<ConstraintLayout.LayoutParams>(0, 0).LeftToLeft(ItemView).TopToTop(ItemView).RightToRight(ItemView)
                .BottomToBottom(ItemView);
        }

        /// <summary>
        /// A file that cannot be decoded leaves the page empty.
        /// </summary>
        public virtual void SetImage(string path)
        {
            _ImageView.SetImageBitmap(DecodeImage(path, MaxImageSize));
        }

        /// <summary>
        /// Reads the image's size first, then decodes it halved as many times as needed for its
        /// longer side to fit max_size. Null when the file is missing or not an image.
        /// </summary>
        internal static Bitmap DecodeImage(string path, int max_size)
        {
            var size = Android.Framework.Core.Application.MediaDecoder.GetImageResolution(path);
            var sample = 1;

            while (Math.Max(size.Width, size.Height) / sample > max_size)
            {
                sample *= 2;
            }

            return BitmapFactory.DecodeFile(path, new BitmapFactory.Options { InSampleSize = sample });
        }
    }
}
