namespace TELNORO.Style.Android.UIKit.ContentTemplate
{
    /// <summary>
    /// Marks the screen that a content template builds its view for; each template defines the
    /// members its target answers in an interface derived from this one.
    /// </summary>
    public interface IUIContentTemplateTarget
    {
    }
}
