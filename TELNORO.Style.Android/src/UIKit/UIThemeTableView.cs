/*
 * Declares four table row styles and the title and icon strings a tab control exposes.
 */
namespace TELNORO.Style.Android.UIKit
{
    public enum UITableViewStyle
    {
        Subtitle,
        Textbox,
        Button,
        Toggle
    }

    public interface IUITabControl
    {
        string TabBarTitle { get; }

        string TabBarIcon { get; }


    }
}
