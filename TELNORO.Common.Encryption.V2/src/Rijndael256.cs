/*
 * Adapts BouncyCastle's Rijndael engine with a 256-bit block and key to the SymmetricAlgorithm
 * shape. The constructor fixes the sizes, CBC and PKCS7 on the base class; each CreateEncryptor or
 * CreateDecryptor call builds a new Transform, whose own buffered cipher is set up once with the
 * given key and IV, fed by TransformBlock and finished by TransformFinalBlock.
 */
using System;
using System.Security.Cryptography;

using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;

namespace TELNORO.Common.Encryption.V2
{
    /// <summary>
    /// Rijndael with a 256-bit block, which .NET no longer offers: the work is handed on to
    /// BouncyCastle's Rijndael engine (CBC, PKCS7), while callers keep a SymmetricAlgorithm.
    /// </summary>
    internal sealed class Rijndael256 : SymmetricAlgorithm
    {
        public Rijndael256()
        {
            // With 256 as the only legal size, setting Key or IV through the base class to
            // anything but 32 bytes throws CryptographicException.
            this.LegalBlockSizesValue = new[] { new KeySizes(256, 256, 0) };
            this.LegalKeySizesValue = new[] { new KeySizes(256, 256, 0) };
            this.BlockSizeValue = 256;
            this.KeySizeValue = 256;
            this.ModeValue = CipherMode.CBC;
            this.PaddingValue = PaddingMode.PKCS7;
        }

        public override ICryptoTransform CreateEncryptor(byte[] rgbKey, byte[] rgbIV)
        {
            return new Transform(true, rgbKey, rgbIV);
        }

        public override ICryptoTransform CreateDecryptor(byte[] rgbKey, byte[] rgbIV)
        {
            return new Transform(false, rgbKey, rgbIV);
        }

        public override void GenerateKey()
        {
            this.KeyValue = RandomNumberGenerator.GetBytes(32);
        }

        public override void GenerateIV()
        {
            this.IVValue = RandomNumberGenerator.GetBytes(32);
        }

        private sealed class Transform : ICryptoTransform
        {
            private readonly IBufferedCipher _Cipher = new PaddedBufferedBlockCipher(new CbcBlockCipher(new RijndaelEngine(256)), new Pkcs7Padding());

            public Transform(bool encrypting, byte[] key, byte[] iv)
            {
                _Cipher.Init(encrypting, new ParametersWithIV(new KeyParameter(key), iv));
            }

            public int InputBlockSize => 32;
            public int OutputBlockSize => 32;
            public bool CanTransformMultipleBlocks => true;
            public bool CanReuseTransform => false;

            public int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
            {
                // Returns the bytes written, which can be fewer than inputCount or zero, because
                // the cipher keeps back a partial block and, when decrypting, the last full block
                // for unpadding.
                return _Cipher.ProcessBytes(inputBuffer, inputOffset, inputCount, outputBuffer, outputOffset);
            }

            public byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
            {
                // Outputs what the cipher held back plus this input, adding padding when
                // encrypting and removing it when decrypting; bad padding throws from
                // BouncyCastle.
                return _Cipher.DoFinal(inputBuffer, inputOffset, inputCount);
            }

            public void Dispose()
            {
            }
        }
    }
}
