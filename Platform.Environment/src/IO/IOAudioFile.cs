/*
 * An audio file whose media type is fixed as "audio", with the duration supplied by subclasses.
 */
using System;

namespace Platform.Environment.IO
{
    public abstract class IOAudioFile : IOFile
    {
        public IOAudioFile(Uri uri) : base(uri)
        {
        }

        public abstract TimeSpan Duration { get; }
        public sealed override string MediaType { get => "audio"; }
    }
}
