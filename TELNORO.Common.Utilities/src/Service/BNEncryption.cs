/*
 * Turns strings into Base64 ciphertext and back with Rijndael, using a key and IV fixed in the
 * code. Encrypt UTF-8 encodes the text, encrypts it and Base64 encodes the result; Decrypt undoes
 * those steps in reverse order, so text round-trips only when both sides use the same key, IV and
 * algorithm defaults.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace TELNORO.Common.Utilities.Service
{
    public static class BNEncryption
    {
        public static string Encrypt(string value)
        {
            var clearBytes = Encoding.UTF8.GetBytes(value);

            using (var symmetricAlgorithm = SymmetricAlgorithm.Create("Rijndael"))
            {
                // Key and IV come from the same fixed ASCII string, so equal inputs give equal
                // ciphertext.
                using (var encryptor = symmetricAlgorithm.CreateEncryptor(Encoding.ASCII.GetBytes("KEY_PLACEHOLDER_"), Encoding.ASCII.GetBytes("KEY_PLACEHOLDER_")))
                {
                    using (var ms = new MemoryStream())
                    {
                        using (var cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
                        {
                            cs.Write(clearBytes, 0, clearBytes.Length);

                            // Writes the padded last block into ms; reading ms before this would
                            // miss it.
                            cs.FlushFinalBlock();

                            var encryptValue = System.Convert.ToBase64String(ms.ToArray());

                            return encryptValue;
                        }
                    }
                }
            }
        }

        public static string Decrypt(string value)
        {
            using (var symmetricAlgorithm = SymmetricAlgorithm.Create("Rijndael"))
            {
                using (var decryptor = symmetricAlgorithm.CreateDecryptor(Encoding.ASCII.GetBytes("KEY_PLACEHOLDER_"), Encoding.ASCII.GetBytes("KEY_PLACEHOLDER_")))
                {
                    // Input that is not valid Base64 throws FormatException here, before any
                    // decryption.
                    using (var ms = new MemoryStream(System.Convert.FromBase64String(value)))
                    {
                        using (var cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read))
                        {
                            using (var result = new MemoryStream())
                            {
                                // Padding is removed when the stream reaches its end, so a wrong
                                // key or damaged data tends to surface here as a
                                // CryptographicException.
                                cs.CopyTo(result);

                                var clearBytes = Encoding.UTF8.GetString(result.ToArray());

                                return clearBytes;
                            }
                        }
                    }
                }
            }
        }
    }
}
