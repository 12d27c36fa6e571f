using Android.Content;
using AndroidX.CardView.Widget;

namespace TELNORO.Style.Android.UIKit
{
    /// <summary>
    /// The card container of the form rows; its corner radius, background and content are set by
    /// the row that holds it.
    /// </summary>
    public class UICardView : CardView
    {
        public UICardView(Context context) : base(context)
        {
        }
    }
}
