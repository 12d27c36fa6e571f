using Android.Content;
using Android.Views;

namespace TELNORO.Style.Android.UIKit.ContentTemplate
{
    /// <summary>
    /// Builds the content view of a screen from what its target answers. The base activities
    /// create it with (activity, screen), so every template needs a constructor taking a Context and
    /// its target.
    /// </summary>
    public abstract class UIContentTemplate<TTarget> where TTarget : IUIContentTemplateTarget
    {
        public Context Context { get; }

        public TTarget Target { get; }

        /// <summary>
        /// The content view; set by the template's constructor.
        /// </summary>
        public ViewGroup View { get; protected set; }

        public UIContentTemplate(Context context, TTarget target)
        {
            Context = context;
            Target = target;
        }
    }
}
