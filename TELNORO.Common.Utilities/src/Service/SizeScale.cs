using System;
using System.Drawing;

namespace TELNORO.Common.Utilities.Service
{
    /// <summary>
    /// 
    /// </summary>
    public class SizeScale
    {
        /// <summary>
        /// 
        /// </summary>
        public const int P144 = 144;
        /// <summary>
        /// 
        /// </summary>
        public const int P240 = 240;
        /// <summary>
        /// 
        /// </summary>
        public const int P360 = 360;
        /// <summary>
        /// 
        /// </summary>
        public const int P480 = 480;
        /// <summary>
        /// 
        /// </summary>
        public const int P720 = 720;
        /// <summary>
        /// 
        /// </summary>
        public const int P1080 = 1080;
        /// <summary>
        /// 
        /// </summary>
        public const int P1440 = 1440;
        /// <summary>
        /// 
        /// </summary>
        public const int P2160 = 2160;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="new_size"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static bool IsScalable(int new_size, int width, int height)
        {
            // True only when the longer side exceeds the target; an image whose longer side equals
            // new_size is not scaled.
            return Math.Max(width, height) > new_size;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="new_size"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public static bool IsScalable(int new_size, Size size)
        {
            return IsScalable(new_size, size.Width, size.Height);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="new_size"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static Size Rescale(int new_size, int width, int height)
        {
            // new_size becomes the longer side; the shorter side is scaled by the aspect ratio and
            // truncated toward zero. Example: 1920x1080 to 720 gives 720x405; 1080x1920 to 720
            // gives 405x720. A zero width and height divide 0 by 0, giving NaN, so the cast result
            // is undefined.
            if (width >= height)
            {
                return new Size(new_size, (int)(((double)height / width) * new_size));
            }
            else
            {
                return new Size((int)(((double)width / height) * new_size), new_size);
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="new_size"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public static Size Rescale(int new_size, Size size)
        {
            return Rescale(new_size, size.Width, size.Height);
        }
    }
}
