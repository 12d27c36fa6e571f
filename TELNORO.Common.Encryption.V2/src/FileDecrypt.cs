/*
 * Decrypts a file written by FileEncrypt. It reads the plain version byte and the encrypted
 * configuration from the header, decrypts the pre-content block with the password, then seeks to
 * ContentIndex and streams the rest through a decrypting CryptoStream into the output file.
 * Configuration values come only from the file, because the base class is built read-only, so
 * LoadConfiguration has to run before ReadPreContent or ReadMetadataAsString. While the copy runs,
 * a one-second timer reports progress from a pool thread, and one last report is raised after the
 * final block is flushed.
 */
using TELNORO.Event.Progress;

using System;
using System.IO;
using System.Linq;
using System.Timers;
using System.Threading;
using System.Threading.Tasks;
using System.Security.Cryptography;

using Newtonsoft.Json;

namespace TELNORO.Common.Encryption.V2
{
    /// <summary>
    /// File decrypt
    /// </summary>
    public sealed class FileDecrypt : FileEncryption
    {
        #region Methods

        /// <summary>
        /// Decrypt file plainly
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="input"></param>
        /// <param name="output"></param>
        public FileDecrypt(int buffer, string input, string output)
            : base(buffer, input, output, true)
        { }

        public override async Task ExecuteAsync(string password)
        {
            await Task.Run(() =>
            {
                var timer = new System.Timers.Timer(1000.0);

                try
                {
                    ProgressEventSource progress;

                    using (var input_file_stream = File.OpenRead(InputUri.LocalPath))
                    {
                        LoadConfiguration(input_file_stream);

                        // Decrypts the stored pre-content block with key material taken after
                        // skipping ContentKeySize + ContentBlockSize bytes of the derived stream.
                        // If this transform throws, the exception leaves before File.Create, so no
                        // output file is created.
                        ReadPreContent(input_file_stream, password);

                        using (var output_file_stream = File.Create(OutputUri.LocalPath))
                        using (var symmetric_algorithm = this.CreateContentAlgorithm(password))
                        using (var crypto_stream = new CryptoStream(output_file_stream, symmetric_algorithm.CreateDecryptor(), CryptoStreamMode.Write))
                        {
                            // Skips the header. With the default sizes and no metadata,
                            // ContentIndex is 1 + 32 + 0 + 16 = 49.
                            input_file_stream.Position = ContentIndex;

                            progress = new ProgressEventSource(input_file_stream.Length);

                            // Elapsed runs on a pool thread every 1000 ms and reads the input
                            // position while the copy loop is still moving it.
                            timer.Elapsed += (s, e) => UpdateProgress(input_file_stream.Position, progress);
                            timer.Start();

                            byte[] buffer = new byte[BufferSize];
                            int readed;
                            // The do-while reads at least once and stops when the input position
                            // reaches the stream length. Each chunk is BufferSize bytes, except
                            // possibly the last one.
                            do
                            {
                                readed = input_file_stream.Read(buffer, 0, BufferSize);

                                crypto_stream.Write(buffer, 0, readed);
                            }
                            while (input_file_stream.Position < input_file_stream.Length);

                            // Processes the last block, where the configured PaddingMode is
                            // removed. Until this runs, the last decrypted block may not yet be in
                            // the output.
                            crypto_stream.FlushFinalBlock();

                            UpdateProgress(input_file_stream.Position, progress);
                        }
                    }
                }
                finally
                {
                    // Stops the periodic progress reports whether the copy finished or threw.
                    timer.Stop();
                }
            });
        }

        public override async Task ExecuteAsync(string password, CancellationToken cancellation_token)
        {
            await Task.Run(() =>
            {
                var timer = new System.Timers.Timer(1000.0);

                try
                {
                    ProgressEventSource progress;

                    using (var input_file_stream = File.OpenRead(InputUri.LocalPath))
                    {
                        LoadConfiguration(input_file_stream);

                        ReadPreContent(input_file_stream, password);

                        using (var output_file_stream = File.Create(OutputUri.LocalPath))
                        using (var symmetric_algorithm = this.CreateContentAlgorithm(password))
                        using (var crypto_stream = new CryptoStream(output_file_stream, symmetric_algorithm.CreateDecryptor(), CryptoStreamMode.Write))
                        {
                            input_file_stream.Position = ContentIndex;

                            progress = new ProgressEventSource(input_file_stream.Length);

                            timer.Elapsed += (s, e) => UpdateProgress(input_file_stream.Position, progress);
                            timer.Start();

                            byte[] buffer = new byte[BufferSize];
                            int readed;
                            do
                            {
                                readed = input_file_stream.Read(buffer, 0, BufferSize);

                                crypto_stream.Write(buffer, 0, readed);
                            }
                            while (input_file_stream.Position < input_file_stream.Length && !cancellation_token.IsCancellationRequested);

                            // If the loop stopped early because of cancellation, this throws
                            // OperationCanceledException before FlushFinalBlock. The partly
                            // written output file is left in place.
                            cancellation_token.ThrowIfCancellationRequested();

                            crypto_stream.FlushFinalBlock();

                            UpdateProgress(input_file_stream.Position, progress);
                        }
                    }
                }
                catch (Exception e)
                {
                    // Disposing the CryptoStream after an early stop finalizes an incomplete
                    // ciphertext. That can raise a padding CryptographicException, which would
                    // hide the cancellation. Only that exact case is turned back into
                    // OperationCanceledException; every other exception is rethrown.
                    if (cancellation_token.IsCancellationRequested && e is CryptographicException && e.Message == "Padding is invalid and cannot be removed.")
                    {
                        cancellation_token.ThrowIfCancellationRequested();
                    }

                    throw e;
                }
                finally
                {
                    timer.Stop();
                }
            });
        }

        /// <summary>
        /// Determine whether can open for read the specify input uri
        /// </summary>
        /// <returns></returns>
        public bool IsFileReadable()
        {
            try
            {
                using (var input_file_stream = File.OpenRead(InputUri.LocalPath))
                {
                    // The configuration is loaded at most once per instance. If the file is empty,
                    // too short, or its header does not decrypt, LoadConfiguration throws and the
                    // method returns false.
                    if (IsConfigurationLoaded == false)
                    {
                        LoadConfiguration(input_file_stream);
                    }

                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Determine whether the system can decrypt the specify input with current password
        /// </summary>
        /// <param name="password"></param>
        /// <returns></returns>
        public bool IsFileDecryptable(string password)
        {
            try
            {
                using (var input_file_stream = File.OpenRead(InputUri.LocalPath))
                {
                    if (IsConfigurationLoaded == false)
                    {
                        LoadConfiguration(input_file_stream);
                    }

                    // Success means only that the pre-content decrypt did not throw. The returned
                    // bytes are not inspected.
                    ReadPreContent(input_file_stream, password);

                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Read metadata as string from the file
        /// </summary>
        /// <returns></returns>
        public string ReadMetadataAsString()
        {
            using (var input_file_stream = File.OpenRead(InputUri.LocalPath))
            {
                // Unlike the IsFile checks, this method throws when the file can't be opened or
                // the configuration can't be loaded. It returns null when the file has no
                // metadata.
                if (IsConfigurationLoaded == false)
                {
                    LoadConfiguration(input_file_stream);
                }

                return this.ReadMetadataAsString(input_file_stream);
            }
        }

        #endregion
    }
}
