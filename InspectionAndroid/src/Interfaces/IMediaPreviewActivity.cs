/*
 * Contract with a settable position and a MediaLoaded notification method.
 */
namespace InspectionAndroid.Interfaces
{
    public interface IMediaPreviewActivity
    {
        int Position { get; set; }

        void MediaLoaded();
    }
}
