// Stand-in for Syncfusion.SfImageEditor.Android.ToolbarSettings, ToolbarItem, HeaderToolbarItem and
// the event arguments of SfImageEditor (Syncfusion SfImageEditor for Xamarin.Android): the editor's
// toolbar, whose items start with the editor's own header item "Save"; the app may add its own. A
// selected item raises ToolbarItemSelected; ImageSaving hands over the image being saved.
using System;
using System.Collections.ObjectModel;
using System.IO;

namespace Syncfusion.SfImageEditor.Android
{
    public class ToolbarSettings
    {
        internal ToolbarSettings(SfImageEditor editor)
        {
            ToolbarItems = new ObservableCollection<ToolbarItem> { SaveItem };
            ToolbarItems.CollectionChanged += (sender, e) => editor.RefreshToolbar();
        }

        /// <summary>
        /// The editor's own item that saves the image.
        /// </summary>
        internal HeaderToolbarItem SaveItem { get; } = new HeaderToolbarItem { Text = "Save" };

        public ObservableCollection<ToolbarItem> ToolbarItems { get; }

        public event EventHandler<ToolbarItemSelectedEventArgs> ToolbarItemSelected;

        internal void OnToolbarItemSelected(ToolbarItem item)
        {
            ToolbarItemSelected?.Invoke(this, new ToolbarItemSelectedEventArgs(item));
        }
    }

    public class ToolbarItem
    {
        public string Text { get; set; }
    }

    /// <summary>
    /// An item of the toolbar's header row.
    /// </summary>
    public class HeaderToolbarItem : ToolbarItem
    {
    }

    public class ToolbarItemSelectedEventArgs : EventArgs
    {
        internal ToolbarItemSelectedEventArgs(ToolbarItem toolbarItem)
        {
            ToolbarItem = toolbarItem;
        }

        public ToolbarItem ToolbarItem { get; }
    }

    public class ImageSavingEventArgs : EventArgs
    {
        internal ImageSavingEventArgs(Stream stream)
        {
            Stream = stream;
        }

        /// <summary>
        /// The image being saved, encoded, at its start.
        /// </summary>
        public Stream Stream { get; }

        /// <summary>
        /// Set by a handler that saves the image itself: the editor then does not write it.
        /// </summary>
        public bool Cancel { get; set; }
    }
}
