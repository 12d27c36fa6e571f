using Android.Content;
using Android.Framework.Core.Extension;
using Android.Framework.Core.UIKit;
using Android.Views;
using Android.Widget;
using TELNORO.Style.Android.UIKit;
using System;

namespace TELNORO.Style.Android.Form.Style
{
    /// <summary>
    /// One thumbnail of a document row: an image of a fixed size in a frame drawn in the border
    /// colour. A tap reports the adapter position to ItemClickHandler.
    /// </summary>
    public class UIImageFormViewHolder : UIRecyclerViewHolder
    {
        /// <summary>
        /// The frame around the image; the holder's creator puts it on the item view.
        /// </summary>
        public static readonly UIPadding Padding = new UIPadding(AndroidUtilities.ToDp(UITheme.Size.BorderWidth), AndroidUtilities.ToDp(UITheme.Size.BorderWidth), AndroidUtilities.ToDp(UITheme.Size.BorderWidth), AndroidUtilities.ToDp(UITheme.Size.BorderWidth));

        private ImageView _ImageView;

        public virtual ImageView ImageView => _ImageView;

        public virtual Action<int> ItemClickHandler { get; set; }

        /// <summary>
        /// width and height are the image's size in pixels.
        /// </summary>
        public UIImageFormViewHolder(Context context, int width, int height) : base(new FrameLayout(context))
        {
            _ImageView = new ImageView(context);
            _ImageView.SetLayoutParams<FrameLayout.LayoutParams>(width, height);
            _ImageView.SetScaleType(ImageView.ScaleType.CenterCrop);

            ItemView.SetBackgroundColor(UITheme.Color.Border);
            ((FrameLayout)ItemView).AddView(_ImageView);

            ItemView.Click += (s, e) =>
            {
                // -1 while the holder is not bound to a position; such taps are dropped.
                if (AdapterPosition != -1)
                    ItemClickHandler?.Invoke(AdapterPosition);
            };
        }
    }
}
