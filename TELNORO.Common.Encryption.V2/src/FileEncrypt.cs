/*
 * Encrypts a file into the layout that FileDecrypt reads. The output is a header built by ToByte
 * from the instance's configuration, metadata and password, followed by the input content
 * encrypted with the password-derived content algorithm. Properties such as CipherMode or Metadata
 * can be set before ExecuteAsync, because the base class is built writable and already marked as
 * configured. The copy runs on a pool thread, and a one-second timer raises progress events until
 * the final block is flushed.
 */
using TELNORO.Event.Progress;

using System;
using System.IO;
using System.Timers;
using System.Threading;
using System.Threading.Tasks;
using System.Security.Cryptography;

namespace TELNORO.Common.Encryption.V2
{
    /// <summary>
    /// File encrypt
    /// </summary>
    public sealed class FileEncrypt : FileEncryption
    {
        /// <summary>
        /// Encrypt file plainly
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="input"></param>
        /// <param name="output"></param>
        public FileEncrypt(int buffer, string input, string output)
            : base(buffer, input, output, false)
        { }

        /// <summary>
        /// Execute file encryption with no cancel operation available
        /// </summary>
        /// <param name="password"></param>
        /// <returns></returns>
        public sealed override async Task ExecuteAsync(string password)
        {
            await Task.Run(() =>
            {
                var timer = new System.Timers.Timer(1000.0);

                try
                {
                    ProgressEventSource progress;

                    using (var input_file_stream = File.OpenRead(InputUri.LocalPath))
                    {
                        if (input_file_stream.Length == 0)
                        {
                            FileEncryptionException.FileHasNoContent();
                        }

                        using (var output_file_stream = File.Create(OutputUri.LocalPath))
                        using (var symmetric_algorithm = this.CreateContentAlgorithm(password))
                        using (var crypto_stream = new CryptoStream(output_file_stream, symmetric_algorithm.CreateEncryptor(), CryptoStreamMode.Write))
                        {
                            // The header holds the version byte, the encrypted configuration with
                            // any metadata, and the encrypted pre-content block. It must be
                            // written before any content. It goes straight to the file stream
                            // beneath crypto_stream, so it lands at offset 0 and is not passed
                            // through the content encryptor.
                            var configuration_buffer = ToByte(password);

                            output_file_stream.Write(configuration_buffer, 0, configuration_buffer.Length);

                            progress = new ProgressEventSource(input_file_stream.Length);

                            // Progress is measured against the input's length and position, not
                            // the output's. The output is larger because of the header and
                            // padding.
                            timer.Elapsed += (s, e) => UpdateProgress(input_file_stream.Position, progress);
                            timer.Start();

                            int readed;
                            do
                            {
                                // A new buffer is allocated on every pass. Only the first readed
                                // bytes of it are passed to the encryptor.
                                byte[] buffer = new byte[BufferSize];
                                readed = input_file_stream.Read(buffer, 0, BufferSize);

                                crypto_stream.Write(buffer, 0, readed);
                            }
                            while (input_file_stream.Position < input_file_stream.Length);

                            // Writes the final padded block. With PKCS7 and 16-byte blocks, a
                            // 100-byte input gives 112 encrypted bytes after the header.
                            crypto_stream.FlushFinalBlock();

                            UpdateProgress(input_file_stream.Position, progress);
                        }
                    }
                }
                finally
                {
                    // Stops the progress timer whether encryption finished or threw.
                    timer.Stop();
                }
            });
        }

        /// <summary>
        /// Execute file encryption with cancellation token
        /// </summary>
        /// <param name="password"></param>
        /// <param name="cancellation_token"></param>
        /// <returns></returns>
        public sealed override async Task ExecuteAsync(string password, CancellationToken cancellation_token)
        {
            await Task.Run(() =>
            {
                var timer = new System.Timers.Timer(1000.0);

                try
                {
                    ProgressEventSource progress;

                    using (var input_file_stream = File.OpenRead(InputUri.LocalPath))
                    {
                        if (input_file_stream.Length == 0)
                        {
                            FileEncryptionException.FileHasNoContent();
                        }

                        using (var output_file_stream = File.Create(OutputUri.LocalPath))
                        using (var symmetric_algorithm = this.CreateContentAlgorithm(password))
                        using (var crypto_stream = new CryptoStream(output_file_stream, symmetric_algorithm.CreateEncryptor(), CryptoStreamMode.Write))
                        {
                            var configuration_buffer = ToByte(password);

                            output_file_stream.Write(configuration_buffer, 0, configuration_buffer.Length);

                            progress = new ProgressEventSource(input_file_stream.Length);

                            timer.Elapsed += (s, e) => UpdateProgress(input_file_stream.Position, progress);
                            timer.Start();

                            int readed;
                            do
                            {
                                byte[] buffer = new byte[BufferSize];
                                readed = input_file_stream.Read(buffer, 0, BufferSize);

                                crypto_stream.Write(buffer, 0, readed);
                            }
                            while (input_file_stream.Position < input_file_stream.Length && !cancellation_token.IsCancellationRequested);

                            // Throws OperationCanceledException when the loop stopped early. The
                            // output file keeps the header and the content encrypted so far, and
                            // nothing here deletes it.
                            cancellation_token.ThrowIfCancellationRequested();

                            crypto_stream.FlushFinalBlock();

                            UpdateProgress(input_file_stream.Position, progress);
                        }
                    }
                }
                finally
                {
                    timer.Stop();
                }
            });
        }
    }
}
