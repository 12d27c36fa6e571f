/*
 * Resolves a Uri into typed directory, file, image, video or audio objects; Default holds a shared
 * instance that callers cannot assign.
 */
using System;

namespace Platform.Environment.IO
{
    public interface IFileSystemInitiator
    {
        public static IFileSystemInitiator Default { get; protected set; }

        IODirectory GetDirectoryFromUri(Uri uri);
        IOFile GetFileFromUri(Uri uri);

        //Image
        IOImageFile GetImageFileFromUri(Uri uri);
        //Video
        IOVideoFile GetVideoFileFromUri(Uri uri);
        //Audio
        IOAudioFile GetAudioFileFromUri(Uri uri);
    }
}
