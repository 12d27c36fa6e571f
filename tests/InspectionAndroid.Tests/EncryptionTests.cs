/*
 * Round-trips data through the app's string encryption and its file encryption. On the file side,
 * the decrypting reader gets back the JSON metadata stored with the file, restores the exact
 * bytes, and refuses a wrong password.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using TELNORO.Common.Encryption;
using TELNORO.Common.Encryption.V2;
using TELNORO.Mobile.Inspection;
using Xunit;

namespace InspectionAndroid.Tests
{
    public class EncryptionTests
    {
        [Fact]
        public void EncryptionUtil_RoundTripsALongString()
        {
            // Sixty x's plus the tail give a string of over one hundred characters.
            string text = new string('x', 60) + " a longer string of over one hundred characters, kept whole 0123456789";

            Assert.Equal(text, EncryptionUtil.decrypt(EncryptionUtil.encrypt(text)));
        }

        [Fact]
        public async Task FileEncrypt_IsReadBackByFileDecrypt_WithItsMetadata()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            string plain = Path.Combine(folder, "a.db"), encrypted = Path.Combine(folder, "a.enc"), output = Path.Combine(folder, "b.db");
            // One byte more than three times the 1000000 given to FileEncrypt and FileDecrypt, so
            // the content does not end on a multiple of it; seed 7 keeps the bytes the same on
            // every run.
            byte[] content = new byte[3_000_001];
            new Random(7).NextBytes(content);
            File.WriteAllBytes(plain, content);

            FileEncrypt encrypt = new FileEncrypt(1000000, plain, encrypted);
            encrypt.MetadataType = MetadataType.Json;
            encrypt.Metadata = new Dictionary<string, object> { { "Extension", ".db" } };
            await encrypt.TELNOROExecuteAsync(AppSetting.PRODUCT_CODE);

            FileDecrypt decrypt = new FileDecrypt(1000000, encrypted, output);
            Assert.True(decrypt.IsFileReadable());
            Assert.Equal(MetadataType.Json, decrypt.MetadataType);
            // The metadata comes back as compact JSON, without spaces.
            Assert.Equal("{\"Extension\":\".db\"}", decrypt.ReadMetadataAsString());
            await decrypt.TELNOROExecuteAsync(AppSetting.PRODUCT_CODE);
            Assert.Equal(content, File.ReadAllBytes(output));

            FileDecrypt wrong = new FileDecrypt(1000000, encrypted, output + ".2");
            Assert.False(wrong.IsFileDecryptable("not the password"));
        }
    }
}
