/*
 * Decrypts a DES-encrypted file into memory and writes DES-encrypted files from byte arrays.
 * getStream streams the file through a CryptoStream into a MemoryStream, and getBytes and
 * getString copy that stream out and decode it. Decryption takes its key and IV from
 * FixedKeyGenerator.GetKey. encrypt uses one caller-supplied array for both, so its files read
 * back only when that array equals the bytes GetKey returns.
 */
#region NameSpaces
using System;
using System.IO;
using System.Security.Cryptography;
#endregion NameSpaces

namespace TELNORO.Common.Encryption
{
    /// <summary>
    /// Description of DesFileCrypter.
    /// </summary>
    public class DesFileCrypter
    {
        #region Constant value
        // Byte Buffer length
        private const int BYTE_BUFFER_LEN = 100000;
        #endregion Constant value

        private static byte[] generateKey(string secretKey)
        {
            // Pads keys shorter than eight characters with spaces up to eight, the DES key length;
            // longer strings are kept whole.
            return System.Text.Encoding.ASCII.GetBytes(secretKey.PadRight(8));
        }

        #region Method Group: Public
        public static string getString(string sResourceFilename, string sKey)
        {
            return System.Text.Encoding.Default.GetString(getBytes(sResourceFilename, sKey));
        }

        public static byte[] getBytes(string sResourceFilename, string sKey)
        {
            // The cast holds because getStream returns a MemoryStream; ToArray copies its whole
            // content whatever its Position.
            MemoryStream msPlainText = (MemoryStream)getStream(sResourceFilename, sKey);
            return msPlainText.ToArray();
        }

        public static Stream getStream(string sResourceFilename, string sKey)
        {
            // 1. Read input by using FileStream
            FileStream fStreamInput = new FileStream(sResourceFilename, FileMode.Open, FileAccess.Read);

            MemoryStream msPlainText = new MemoryStream();
            msPlainText.SetLength(0);

            // 2. Decrypt text data by using Encyption series
            DESCryptoServiceProvider encData = new DESCryptoServiceProvider();
            // GetKey yields eight ASCII bytes, from 69 rising by 5 to 104, which is the size DES
            // needs for both key and IV.
            encData.Key = FixedKeyGenerator.GetKey(sKey);
            encData.IV = FixedKeyGenerator.GetKey(sKey);
            ICryptoTransform decryptor = encData.CreateDecryptor();
            CryptoStream cs = new CryptoStream(msPlainText, decryptor, CryptoStreamMode.Write);

            // 3. Write decrypted text data into memory stream
            byte[] byteBuffer = new byte[BYTE_BUFFER_LEN];
            long lBytesProcessed = 0;
            long lFileSize = fStreamInput.Length;
            // Reads in chunks of up to BYTE_BUFFER_LEN until the file length is reached; a
            // 250000-byte file takes reads of 100000, 100000 and 50000.
            while (lBytesProcessed < lFileSize)
            {
                int iBytesInCurrentBuffer = fStreamInput.Read(byteBuffer, 0, BYTE_BUFFER_LEN);
                cs.Write(byteBuffer, 0, iBytesInCurrentBuffer);
                lBytesProcessed = lBytesProcessed + iBytesInCurrentBuffer;
            }
            // Decrypts the held-back last block and strips its padding; without this the tail of
            // the plaintext would be missing.
            cs.FlushFinalBlock();
            fStreamInput.Close();
            // Rewinds so the caller reads the plaintext from its first byte.
            msPlainText.Position = 0;

            return msPlainText;
        }

        public static void encrypt(byte[] input, string sOutputFilename, byte[] sKey)
        {
            FileStream fStreamOutput = new FileStream(sOutputFilename, FileMode.Create, FileAccess.Write);

            // 1. Encrypt data with algorithm (DESCryptoServiceProvider)
            DESCryptoServiceProvider encData = new DESCryptoServiceProvider();
            encData.Key = sKey;
            encData.IV = sKey;
            ICryptoTransform encryptor = encData.CreateEncryptor();
            CryptoStream encStreamOutput = new CryptoStream(fStreamOutput, encryptor, CryptoStreamMode.Write);

            // 2. Write memery-encrypted data into output file
            encStreamOutput.Write(input, 0, input.Length);
            // Closing the CryptoStream writes the final padded block into fStreamOutput, so it
            // must come before fStreamOutput is closed.
            encStreamOutput.Close();

            // 3. Clean the stream
            fStreamOutput.Close();
        }
        #endregion Method Group: Public
    }
}
