/*
 * Reports the pixel size of an image or video file at a path.
 */
using System.Drawing;

namespace TELNORO.Mobile.Infrastructure.Application
{
    public interface IRenderer
    {
        Size GetImageResolution(string path);
        Size GetVideoResolution(string path);
    }
}
