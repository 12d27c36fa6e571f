/*
 * Shared base for FileEncrypt and FileDecrypt. It defines the encrypted file layout and keeps the
 * configuration in a dictionary keyed by property name. A file starts with one plain version byte,
 * then a 32-byte configuration block encrypted with a fixed internal key, then optional metadata
 * in 1024-byte units under that same key. After that come a pre-content block and the content,
 * both encrypted with keys derived from the password. The writer builds this header through
 * ToByte; the reader must call LoadConfiguration first, after which the index properties locate
 * each part. IsReadOnly picks the side: it blocks the public setters and decides which protected
 * helpers may run.
 */
using TELNORO.Event.Progress;

using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Security.Cryptography;

using Newtonsoft.Json;

namespace TELNORO.Common.Encryption.V2
{
    /// <summary>
    /// File encryption
    /// </summary>
    public abstract class FileEncryption
    {
        #region Public methods

        /// <summary>
        /// Execute file encryption
        /// </summary>
        /// <param name="password"></param>
        /// <returns></returns>
        public abstract Task ExecuteAsync(string password);

        /// <summary>
        /// Execute file encryption
        /// </summary>
        /// <param name="password"></param>
        /// <param name="cancellation_token"></param>
        /// <returns></returns>
        public abstract Task ExecuteAsync(string password, CancellationToken cancellation_token);

        public async Task TELNOROExecuteAsync(string product_code)
        {
            await this.TELNOROExecuteAsync(product_code, null);
        }

        /// <summary>
        /// Maps a known product code to its fixed password and forwards to the matching
        /// ExecuteAsync overload. An unknown code passes a null password on.
        /// </summary>
        public async Task TELNOROExecuteAsync(string product_code, CancellationToken? cancellation_token)
        {
            string password = null;

            if (product_code == "BNMBISPAPP")
            {
                password = "ISP_APP_PASSWORD_PLACEHOLDER";
            }
            else if (product_code == "BNMBINVAPP")
            {
                password = "INV_APP_PASSWORD_PLACEHOLDER";
            }
            else if (product_code == "BNMBCOWAPP")
            {
                password = "COW_APP_PASSWORD_PLACEHOLDER";
            }

            if (cancellation_token.HasValue)
            {
                await this.ExecuteAsync(password, cancellation_token.Value);
            }
            else
            {
                await this.ExecuteAsync(password);
            }
        }

        #endregion

        #region Properties (public)

        /// <summary>
        /// Get or set version
        /// </summary>
        public int Version { get => this.GetValue<int>(); set => this.SetValue(value); }

        /// <summary>
        /// Get or set algorithm
        /// </summary>
        public Algorithm Algorithm { get => this.GetValue<Algorithm>(); set => this.SetValue(value); }

        /// <summary>
        /// Get or set content key size
        /// </summary>
        public int ContentKeySize { get => this.GetValue<int>(); set => this.SetValue(value); }

        /// <summary>
        /// Get or set content block size
        /// </summary>
        public int ContentBlockSize { get => this.GetValue<int>(); set => this.SetValue(value); }

        /// <summary>
        /// Get or set Cipher mode
        /// </summary>
        public CipherMode CipherMode { get => this.GetValue<CipherMode>(); set => this.SetValue(value); }

        /// <summary>
        /// Get or set padding mode
        /// </summary>
        public PaddingMode PaddingMode { get => this.GetValue<PaddingMode>(); set => this.SetValue(value); }

        /// <summary>
        /// Get or set metadata type
        /// </summary>
        public MetadataType MetadataType { get => this.GetValue<MetadataType>(); set => this.SetValue(value); }

        /// <summary>
        /// Get metadata block count
        /// </summary>
        public int MetadataBlockCount { get => this.MetadataBlockCountCalculator(); }

        /// <summary>
        /// Get or set metadata data
        /// </summary>
        public object Metadata { get => this.GetValue<object>(); set => this.SetValue(value); }

        /// <summary>
        /// Get TextEncoding for metadata
        /// </summary>
        public Encoding MetadataEncoding
        {
            get => Encoding.UTF8;
        }

        /// <summary>
        /// Size of the encrypted configuration: seven bytes padded with PKCS7 to one 256-bit block
        /// of the internal algorithm.
        /// </summary>
        public int ConfigurationBlockSize { get => 32; }

        /// <summary>
        /// The configuration follows the single version byte at offset 0.
        /// </summary>
        public int ConfigurationIndex { get => 1; }

        public int MetadataBlockSize { get => 1024; }

        /// <summary>
        /// 255 units of 1024 bytes, which is the most that the configuration's single count byte
        /// can describe.
        /// </summary>
        public long MetadataMaxLength { get => 255 * 1024; }

        /// <summary>
        /// With no metadata and the default sizes, MetadataIndex is 33, PreContentIndex is 33 and
        /// ContentIndex is 49.
        /// </summary>
        public int MetadataIndex { get => ConfigurationIndex + ConfigurationBlockSize; }

        public long MetadataLength { get => MetadataBlockCount * MetadataBlockSize; }

        public int PreContentIndex { get => MetadataIndex + (int)MetadataLength; }

        /// <summary>
        /// The pre-content block is 16 bytes under CFB and ContentBlockSize bytes otherwise. This
        /// matches the length that ReadPreContent reads.
        /// </summary>
        public int ContentIndex { get => PreContentIndex + (CipherMode == CipherMode.CFB ? (128 / 8) : this.ContentBlockSize); }

        public bool IsReadOnly { get; }

        public bool IsConfigurationLoaded { get => this.GetValue<bool>(); }

        #endregion

        #region Properties

        public int BufferSize { get; }

        public Uri InputUri { get; }

        public Uri OutputUri { get; }

        #endregion

        #region Constructors

        /// <summary>
        /// Construct file encryption with its properties
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="input"></param>
        /// <param name="output"></param>
        /// <param name="is_read_only"></param>
        public FileEncryption(int buffer, string input, string output, bool is_read_only)
        {
            IsReadOnly = is_read_only;
            BufferSize = buffer;

            // The Uri constructor throws on relative paths. The subclasses open the LocalPath of
            // these URIs.
            InputUri = new Uri(input);
            OutputUri = new Uri(output);

            SetDefaultConfiguration();

            // A writer is marked configured at once, because its values come from the defaults and
            // the setters rather than from a file. A reader stays unconfigured until
            // LoadConfiguration runs.
            if (IsReadOnly == false)
            {
                SetInternalValue("IsConfigurationLoaded", value: true);
            }
        }

        #endregion

        #region Events

        public event EventHandler<ProgressEventArgs> Progress;

        #endregion

        #region Methods (protected/internal)

        private protected void LoadConfiguration(Stream stream)
        {
            if (IsReadOnly == false)
            {
                throw FileEncryptionException.OperationReadOnly();
            }

            // 33 bytes: the version byte plus the configuration block. A file must be longer than
            // this to hold anything after the header.
            var expected_length = ConfigurationIndex + ConfigurationBlockSize;

            if (stream.Length == 0)
            {
                throw FileEncryptionException.FileHasNoContent();
            }
            else if (stream.Length <= expected_length)
            {
                throw FileEncryptionException.InvalidFile();
            }

            byte[] version_data = new byte[ConfigurationIndex];
            byte[] configuration_data = new byte[expected_length - ConfigurationIndex];

            // Reads from the start whatever the stream position was, so callers need not rewind.
            stream.Position = 0;

            stream.Read(version_data, 0, version_data.Length);
            stream.Read(configuration_data, 0, configuration_data.Length);

            // Decrypting the 32 bytes with the fixed internal key gives back the seven
            // configuration bytes in the order ConfigurationToByte wrote them.
            var decrypted_configuration = Encryption.CryptoTransformation(this.CreateInternalAlgorithm().CreateDecryptor(), configuration_data);

            /*  Configuration Properties
             *  
             *      Version
             *      Algorithm
             *      Content Key Size
             *      Content Block Size
             *      Cipher Mode
             *      Padding Mode
             *      Metadata Type
             *      Metadata Block Count
             */

            SetInternalValue("Version", (int)version_data[0]);

            // Each byte is cast straight to its enum or int. Sizes are stored in bytes, so the
            // default key size is stored as 32 and the block size as 16.
            SetInternalValue("Algorithm", (Algorithm)decrypted_configuration[0]);
            SetInternalValue("ContentKeySize", (int)decrypted_configuration[1]);
            SetInternalValue("ContentBlockSize", (int)decrypted_configuration[2]);
            SetInternalValue("CipherMode", (CipherMode)decrypted_configuration[3]);
            SetInternalValue("PaddingMode", (PaddingMode)decrypted_configuration[4]);

            SetInternalValue("MetadataType", (MetadataType)decrypted_configuration[5]);
            // Stored with SetInternalValue because the read-only side forbids SetValue.
            // MetadataBlockCount later reads this value back.
            SetInternalValue("MetadataBlockCount", (int)decrypted_configuration[6]);

            SetInternalValue("IsConfigurationLoaded", value: true);
        }

        private protected string ReadMetadataAsString(Stream stream)
        {
            if (IsReadOnly == false)
            {
                throw FileEncryptionException.OperationReadOnly();
            }
            else if (IsConfigurationLoaded == false)
            {
                throw FileEncryptionException.LoadConfigurationNeeded();
            }

            if (this.MetadataType == MetadataType.None)
            {
                return null;
            }

            // MetadataLength is MetadataBlockCount * 1024, so this reads the whole encrypted
            // metadata area that follows the configuration.
            byte[] metadata = new byte[this.MetadataLength];

            stream.Position = MetadataIndex;

            stream.Read(metadata, 0, metadata.Length);

            var appender = Encryption.CryptoTransformation(this.CreateInternalAlgorithm().CreateDecryptor(), metadata).ToList();

            // 59 is the ';' that MetadataToByte appends. Everything after the last ';' is zero
            // filler and is dropped. If there is no ';', the whole decrypted buffer is decoded.
            var appender_index = appender.LastIndexOf(59);

            return this.MetadataEncoding.GetString(appender_index == -1 ? appender.ToArray() : appender.Take(appender_index).ToArray());
        }

        private protected byte[] ReadPreContent(Stream stream, string password)
        {
            if (IsReadOnly == false)
            {
                throw FileEncryptionException.OperationReadOnly();
            }
            else if (IsConfigurationLoaded == false)
            {
                throw FileEncryptionException.LoadConfigurationNeeded();
            }

            byte[] precontent = new byte[CipherMode == CipherMode.CFB ? (128 / 8) : this.ContentBlockSize];

            stream.Position = PreContentIndex;

            stream.Read(precontent, 0, precontent.Length);

            // Skipping ContentKeySize + ContentBlockSize derived bytes (48 by default) gives a key
            // and IV that differ from the content's, taken further along the same PBKDF2 stream.
            using (var symmetric_algorithm = this.CreateContentAlgorithm(password, this.ContentKeySize + this.ContentBlockSize))
            {
                return Encryption.CryptoTransformation(symmetric_algorithm.CreateDecryptor(), precontent);
            }
        }

        private protected byte[] MetadataToByte()
        {
            if (IsReadOnly)
            {
                throw FileEncryptionException.OperationWriteOnly();
            }
            else if (this.MetadataType == MetadataType.None || this.Metadata == null)
            {
                return new byte[] { };
            }

            using (var symmetric_algorithm = this.CreateInternalAlgorithm())
            {
                byte[] metadata = new byte[] { };

                if (this.MetadataType == MetadataType.Json)
                {
                    // The ';' marks the end of the serialized text, so the reader can drop the
                    // zero filler that follows it.
                    metadata = this.MetadataEncoding.GetBytes(JsonConvert.SerializeObject(this.Metadata) + ";");
                }
                else if (this.MetadataType == MetadataType.Xml)
                {
                    var serializer = new System.Xml.Serialization.XmlSerializer(this.Metadata.GetType());

                    using (var memory_stream = new MemoryStream())
                    using (var stream_writer = new StreamWriter(memory_stream))
                    {
                        serializer.Serialize(stream_writer, this.Metadata);

                        metadata = memory_stream.ToArray().Concat(this.MetadataEncoding.GetBytes(";")).ToArray();
                    }
                }

                // Sizes the plaintext to one byte short of a multiple of 1024, so PKCS7 with the
                // 32-byte internal block fills it exactly. For example, 10 bytes become 1023 and
                // encrypt to 1024; 1024 bytes become 2047 and encrypt to 2048. The unused bytes
                // stay zero.
                var backup = new byte[((metadata.Length / this.MetadataBlockSize) + 1) * this.MetadataBlockSize - 1];
                metadata.CopyTo(backup, 0);

                var result = Encryption.CryptoTransformation(symmetric_algorithm.CreateEncryptor(), backup);

                // Above 255 * 1024 bytes, the block count would not fit in the configuration's
                // single count byte.
                if (result.Length > this.MetadataMaxLength)
                {
                    throw FileEncryptionException.MetadataOutOfLength(result.Length, this.MetadataMaxLength);
                }

                return result;
            }
        }

        private protected byte[] ConfigurationToByte()
        {
            if (IsReadOnly)
            {
                throw FileEncryptionException.OperationWriteOnly();
            }

            // A null Metadata forces MetadataType.None into the header, even if a type was set.
            MetadataType metadata_type = this.Metadata == null ? MetadataType.None : this.MetadataType;

            /*  Configuration Properties
             *  
             *      Algorithm
             *      Content Key Size
             *      Content Block Size
             *      Cipher Mode
             *      Padding Mode
             *      Metadata Type
             *      Metadata Block Count
             */

            using (var symmetric_algorithm = CreateInternalAlgorithm())
            {
                // The metadata bytes follow the encrypted configuration directly, and their
                // 1024-byte block count is stored as the last configuration byte.
                if (metadata_type != MetadataType.None)
                {
                    byte[] metadata_buffer = MetadataToByte();

                    return Encryption.CryptoTransformation(symmetric_algorithm.CreateEncryptor(), new byte[] {
                        (byte)this.Algorithm,
                        (byte)this.ContentKeySize,
                        (byte)this.ContentBlockSize,
                        (byte)this.CipherMode,
                        (byte)this.PaddingMode,
                        (byte)metadata_type,
                        (byte)(metadata_buffer.Length / this.MetadataBlockSize)
                    }).Concat(metadata_buffer).ToArray();
                }
                else
                {
                    return Encryption.CryptoTransformation(symmetric_algorithm.CreateEncryptor(), new byte[] {
                        (byte)this.Algorithm,
                        (byte)this.ContentKeySize,
                        (byte)this.ContentBlockSize,
                        (byte)this.CipherMode,
                        (byte)this.PaddingMode,
                        (byte)metadata_type,
                        (byte)0,
                    });
                }
            }
        }

        private protected byte[] PreContentToByte(string password)
        {
            if (this.IsReadOnly)
            {
                throw FileEncryptionException.OperationWriteOnly();
            }

            // Uses the same skipped key material as ReadPreContent, so a reader with the same
            // password can decrypt this single zero byte.
            using (var symmetric_algorithm = this.CreateContentAlgorithm(password, this.ContentKeySize + this.ContentBlockSize))
            {
                return Encryption.CryptoTransformation(symmetric_algorithm.CreateEncryptor(), new byte[] { 0 });
            }
        }

        private protected byte[] ToByte(string password)
        {
            var configuration_buffer = ConfigurationToByte();
            var precontent_buffer = PreContentToByte(password);

            // The order matches the reader's offsets: version at 0, configuration at 1, metadata
            // at 33, then the pre-content block.
            return new byte[] { (byte)this.Version }.Concat(configuration_buffer).Concat(precontent_buffer).ToArray();
        }

        private protected void UpdateProgress(long position, ProgressEventSource progress_source)
        {
            progress_source.SetPosition(position);
            // The source object is reused as the event arguments. Handlers run on whichever thread
            // calls this, including the timer's.
            this.Progress?.Invoke(this, progress_source);
        }

        /// <summary>
        /// ContentKeySize and ContentBlockSize are byte counts, hence the * 8 for the bit sizes and
        /// the plain values for GetBytes. The salt is the SHA-256 of the password's ASCII bytes,
        /// where characters outside ASCII become '?'.
        /// </summary>
        private protected SymmetricAlgorithm CreateContentAlgorithm(string password, int skip = 0)
        {
            var rijndael = Rijndael.Create();
            rijndael.KeySize = this.ContentKeySize * 8;
            rijndael.BlockSize = this.ContentBlockSize * 8;
            rijndael.Mode = this.CipherMode;
            rijndael.Padding = this.PaddingMode;

            var derive_bytes = new Rfc2898DeriveBytes(password, Encryption.ComputeHash<SHA256, ASCIIEncoding>(password), 1000);

            // GetBytes continues the same derived stream, so discarding skip bytes first moves the
            // key and IV further along it.
            if (skip > 0)
            {
                derive_bytes.GetBytes(skip);
            }

            rijndael.Key = derive_bytes.GetBytes(this.ContentKeySize);
            rijndael.IV = derive_bytes.GetBytes(this.ContentBlockSize);

            return rijndael;
        }

        #endregion

        #region Methods (private)

        /// <summary>
        /// Set default configuration when the object is initialized
        /// </summary>
        private void SetDefaultConfiguration()
        {
            _Dictionary = new Dictionary<string, object>();

            _Dictionary["Version"] = 1;

            _Dictionary["Algorithm"] = Algorithm.Rijndael;
            _Dictionary["ContentKeySize"] = 32;
            _Dictionary["ContentBlockSize"] = (128 / 8);
            _Dictionary["CipherMode"] = CipherMode.CBC;
            _Dictionary["PaddingMode"] = PaddingMode.PKCS7;

            _Dictionary["MetadataType"] = MetadataType.None;
            _Dictionary["Metadata"] = null;
            _Dictionary["MetadataBlockCount"] = 0;

            _Dictionary["IsConfigurationLoaded"] = false;
        }

        /// <summary>
        /// Set get the value from local dictionary
        /// </summary>
        /// <typeparam name="TSource"></typeparam>
        /// <param name="property_name"></param>
        /// <returns></returns>
        private TSource GetValue<TSource>([System.Runtime.CompilerServices.CallerMemberName]string property_name = null)
        {
            // CallerMemberName makes the calling property's name the key. Each property must
            // therefore match a key set in SetDefaultConfiguration, or the lookup throws
            // KeyNotFoundException.
            return (TSource)_Dictionary[property_name];
        }

        /// <summary>
        /// Set the value onto local dictionary
        /// </summary>
        /// <param name="value"></param>
        /// <param name="property_name"></param>
        private void SetValue(object value, [System.Runtime.CompilerServices.CallerMemberName]string property_name = null)
        {
            // The public setters go through here and are refused on the read-only side. Internal
            // loading uses SetInternalValue instead.
            if (this.IsReadOnly)
            {
                throw FileEncryptionException.ReadOnly(property_name);
            }

            _Dictionary[property_name] = value;
        }

        private void SetInternalValue(string property_name = null, object value = null)
        {
            _Dictionary[property_name] = value;
        }

        private int MetadataBlockCountCalculator()
        {
            if (this.IsReadOnly)
            {
                // The key is named explicitly because CallerMemberName would otherwise supply this
                // method's own name.
                return this.GetValue<int>("MetadataBlockCount");
            }

            if (this.MetadataType == MetadataType.None)
            {
                return 0;
            }

            // On the writer side, the count is computed by serializing and encrypting the metadata
            // every time it is read.
            return this.MetadataToByte().Length / this.MetadataBlockSize;
        }

        private SymmetricAlgorithm CreateInternalAlgorithm()
        {
            // The fixed ASCII string serves as the password and, hashed with SHA-256, as the salt.
            // Every instance therefore derives the same key and IV for configuration and metadata.
            var salt = Encryption.ToBytes<ASCIIEncoding>("INTERNAL_SALT_PLACEHOLDER");

            var rijndael = new Rijndael256();
            rijndael.KeySize = 256;
            rijndael.BlockSize = 256;
            rijndael.Mode = CipherMode.CBC;
            rijndael.Padding = PaddingMode.PKCS7;

            var derive_bytes = new Rfc2898DeriveBytes(salt, Encryption.ComputeHash<SHA256>(salt), 1000);
            // 32 bytes each, for the 256-bit key and the 256-bit block.
            rijndael.Key = derive_bytes.GetBytes(32);
            rijndael.IV = derive_bytes.GetBytes(32);

            return rijndael;
        }

        #endregion

        #region Fields

        private Dictionary<string, object> _Dictionary;

        #endregion
    }
}
