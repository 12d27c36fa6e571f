using Android.Content;
using Android.Framework.Core.Extension;
using Android.Graphics;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;

namespace InspectionAndroid.CustomLayout.CustomRecyclerViewHolder
{
    /// <summary>
    /// One page of the media preview's slider that plays a video or audio file. The screen sets
    /// the file on the video view when it binds the page and starts it when the page is snapped.
    /// </summary>
    public class UIMediaPreviewViewHolder : TELNORO.Style.Android.UIKit.UIBaseRecyclerViewHolder
    {
        private VideoView _VideoView;

        public virtual VideoView VideoView => _VideoView;

        public UIMediaPreviewViewHolder(Context context)
            : base(context) {}

        protected override void InitLayout(Context context, ConstraintLayout view)
        {
            _VideoView = new VideoView(context);

            view.SetMatchParent();
            view.SetBackgroundColor(Color.Black);

            view.AddView(_VideoView);
        }

        protected override void InitConstraint()
        {
            _VideoView.Id = 101;

            // Constrained on all four edges at its own size, the video sits in the middle of the
            // page.
            _VideoView.SetWrapContent<ConstraintLayout.LayoutParams>().LeftToLeft(ItemView).TopToTop(ItemView).RightToRight(ItemView)
                .BottomToBottom(ItemView);
        }
    }
}
