/*
 * Contract for an image editor: edit flag, Bitmap loading and saving.
 */
using Android.Graphics;

namespace InspectionAndroid.Interfaces
{
    public interface IImageEditorActivity
    {
        bool IsEdited { get; }

        void SetImageFromBitmap(Bitmap bitmap);

        void SaveImage();
    }
}
