/*
 * Factory methods that build, but do not throw, the exceptions used by the file encryption
 * classes, each with a fixed message. Callers throw the returned value.
 */
using System;
using System.IO;

namespace TELNORO.Common.Encryption.V2
{
    /// <summary>
    /// File encrypt exception
    /// </summary>
    public class FileEncryptionException : Exception
    {
        public FileEncryptionException(string message)
            : base(message)
        { }

        /// <summary>
        /// Returns an IOException rather than a FileEncryptionException, so a handler that catches
        /// only FileEncryptionException does not see it.
        /// </summary>
        internal static IOException FileHasNoContent()
        {
            return new IOException("File has no content (0 byte)");
        }

        internal static FileEncryptionException InvalidFile()
        {
            return new FileEncryptionException("Not a valid file");
        }

        /// <summary>
        /// Both lengths are in bytes; the current one is the encrypted metadata size.
        /// </summary>
        internal static FileEncryptionException MetadataOutOfLength(long current_length, long length)
        {
            return new FileEncryptionException("Metadata is out of length (" + current_length + " of " + length + " bytes)");
        }

        internal static FileEncryptionException VersionNotSupported(int version)
        {
            return new FileEncryptionException("Version " + version + " is not supported");
        }

        internal static FileEncryptionException LoadConfigurationNeeded()
        {
            return new FileEncryptionException("Please load the configuration before run this operation");
        }

        internal static FileEncryptionException ReadOnly(string source)
        {
            // Source is set to the property name, so a handler can tell which setter was refused.
            return new FileEncryptionException("Unable to set value, it is read only") { Source = source };
        }

        internal static FileEncryptionException OperationReadOnly()
        {
            return new FileEncryptionException("This operation is only for read only");
        }

        internal static FileEncryptionException OperationWriteOnly()
        {
            return new FileEncryptionException("This operation is only for write only");
        }
    }
}
