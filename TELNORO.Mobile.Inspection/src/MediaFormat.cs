namespace TELNORO.Mobile.Inspection
{
    /// <summary>
    /// The file extensions, lower case with the leading dot, that the app treats as image, video
    /// and audio documents.
    /// </summary>
    public static class MediaFormat
    {
        public static class ImageFormat
        {
            public static readonly string[] All = { ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".webp", ".heic" };
        }

        public static class VideoFormat
        {
            public static readonly string[] All = { ".mp4", ".3gp", ".mov", ".mkv", ".webm", ".avi" };
        }

        public static class AudioFormat
        {
            public static readonly string[] All = { ".m4a", ".mp3", ".aac", ".wav", ".amr", ".ogg", ".3ga" };
        }
    }
}
