/*
 * Tests helper classes directly: file and string encryption round trips, hashing, JWT encoding,
 * image size scaling, HTML builder output, progress figures and the filtering of deleted entities.
 * The tests share no state; the ones that touch files each write into a fresh temp directory made
 * by TempFile.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using TELNORO.Common.Encryption;
using TELNORO.Common.Utilities.Extension;
using TELNORO.Common.Utilities.Service;
using TELNORO.Common.Utilities.Service.Html;
using TELNORO.Event.Progress;
using TELNORO.Framework.Entity;
using Xunit;

namespace InspectionAndroid.Tests
{
    // The parts' public calls that no screen makes.
    public class PartsTests
    {
        /// <summary>
        /// Each call creates a new temporary subdirectory, so no two calls share a file path.
        /// </summary>
        static string TempFile(string name) => Path.Combine(Directory.CreateTempSubdirectory().FullName, name);

        [Fact]
        public void EncryptionUtil_EncryptFileThenDecryptFile_GiveTheTextBack()
        {
            string plain = TempFile("plain.txt"), encrypted = plain + ".enc", decrypted = plain + ".dec";
            File.WriteAllText(plain, "Hold 3: corrosion on frame 42, photographed.");

            EncryptionUtil.EncryptFile(plain, encrypted);
            EncryptionUtil.DecryptFile(encrypted, decrypted);

            // The encrypted bytes must differ from the plain ones, and decryption must restore the
            // exact text.
            Assert.NotEqual(File.ReadAllBytes(plain), File.ReadAllBytes(encrypted));
            Assert.Equal(File.ReadAllText(plain), File.ReadAllText(decrypted));
        }

        [Fact]
        public void DesFileCrypter_GivesTheEncryptedContentBack()
        {
            string file = TempFile("resource.bin");
            byte[] content = Encoding.UTF8.GetBytes("checklist resource");

            // encrypt takes the key that FixedKeyGenerator.GetKey produces, while each reader is
            // given the same passphrase string; all three readers must return the original
            // content.
            DesFileCrypter.encrypt(content, file, FixedKeyGenerator.GetKey("secret"));

            Assert.Equal("checklist resource", DesFileCrypter.getString(file, "secret"));
            Assert.Equal(content, DesFileCrypter.getBytes(file, "secret"));
            Assert.Equal("checklist resource", new StreamReader(DesFileCrypter.getStream(file, "secret")).ReadToEnd());
        }

        [Fact]
        public void EncryptionUtil_HashAndCypherText()
        {
            string hash = EncryptionUtil.getHashValue("Passw0rd");

            // A lower-cased hash still verifies, so the hash comparison ignores case; a password
            // that differs only in case does not verify.
            Assert.True(EncryptionUtil.verifyHash("Passw0rd", hash.ToLower()));
            Assert.False(EncryptionUtil.verifyHash("passw0rd", hash));
            // cypherText(true, ...) encodes and cypherText(false, ...) decodes, and the two must
            // round-trip.
            string cyphered = EncryptionUtil.cypherText(true, "Passw0rd");
            Assert.NotEqual("Passw0rd", cyphered);
            Assert.Equal("Passw0rd", EncryptionUtil.cypherText(false, cyphered));
        }

        [Fact]
        public void BNEncryption_RoundTrips()
        {
            // The non-ASCII characters check that the round trip keeps characters beyond ASCII.
            string encrypted = BNEncryption.Encrypt("Ünïcode value 42");

            Assert.NotEqual("Ünïcode value 42", encrypted);
            Assert.Equal("Ünïcode value 42", BNEncryption.Decrypt(encrypted));
        }

        [Fact]
        public void BNJwtToken_IsAnHs256TokenWithItsClaims()
        {
            DateTime from = new DateTime(2024, 5, 1, 10, 0, 0, DateTimeKind.Utc), to = from.AddHours(1);
            string[] parts = BNJwtToken.Encode("INSP01", from, to).Split('.');

            // Decodes a base64url segment: '-' and '_' are mapped back to '+' and '/', and '='
            // pads the length to a multiple of four, so a 10-character part gains (4 - 10 % 4) % 4
            // = 2 characters and a 12-character part gains none.
            static JObject Read(string part) => JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(part.Replace('-', '+').Replace('_', '/').PadRight(part.Length + (4 - part.Length % 4) % 4, '='))));
            JObject header = Read(parts[0]), claims = Read(parts[1]);
            Assert.Equal("HS256", (string)header["alg"]);
            Assert.Equal("INSP01", (string)claims["sub"]);
            Assert.Equal("telnoro-security-service", (string)claims["iss"]);
            Assert.Equal("telnoro-user", (string)claims["aud"]);
            // The claims carry Unix timestamps.
            Assert.Equal(from.ConvertToUnixTimestamp(), (long)claims["from"]);
            // The encoder pushes the end 30 minutes past the given time, so an end of 11:00 UTC
            // becomes a "to" claim of 11:30.
            Assert.Equal(to.AddMinutes(30).ConvertToUnixTimestamp(), (long)claims["to"]);
            Assert.Equal(3, parts.Length);
            // The signature is only checked to be present, not verified.
            Assert.NotEmpty(parts[2]);
        }

        [Fact]
        public void SizeScale_RescalesTheLongerSideOnly()
        {
            // Scaling applies only when the longer side exceeds the limit: 1920 > 720 is scalable,
            // while a longer side of 720 is not.
            Assert.True(SizeScale.IsScalable(720, 1920, 1080));
            Assert.False(SizeScale.IsScalable(720, 720, 400));
            // The longer side is cut to the limit and the other side keeps the ratio: 720/1920 =
            // 0.375 and 1080 × 0.375 = 405, and the Size overload keeps a portrait orientation.
            Assert.Equal(new Size(720, 405), SizeScale.Rescale(720, 1920, 1080));
            Assert.Equal(new Size(405, 720), SizeScale.Rescale(720, new Size(1080, 1920)));
        }

        [Fact]
        public void HtmlBuilder_WritesElementsAttributesAndStyles()
        {
            XElement table = new XElement("table") { new XAttribute("class", "cat-table") };
            table.Add(new XElement("tr") { new XStyleAttribute { new XStyle("color", "red") }, new XElementValue("td", "Deck"), new XElementValue("td", "3") });
            XStyleElement style = new XStyleElement { new XStyleClass(".cat-table") { new XStyle("width", "100%"), new XStyle("border", "0") } };

            // An XStyleAttribute renders as a style attribute of name:value pairs, and children
            // render in the order they were added.
            Assert.Equal("<table class=\"cat-table\"><tr style=\"color:red\"><td>Deck</td><td>3</td></tr></table>", table.ToString());
            // A style class joins its properties with ';' and leaves no trailing separator.
            Assert.Equal("<style>.cat-table{width:100%;border:0}</style>", style.ToString());
            // An element with no content renders self-closed.
            Assert.Equal("<br />", new XElement("br").ToString());
        }

        [Fact]
        public void ProgressEventSource_DerivesItsFigures()
        {
            ProgressEventSource progress = new ProgressEventSource(2_000_000);

            progress.SetPosition(500_000);
            progress.SetPosition(1_500_000);

            // The percentage is 1,500,000 / 2,000,000 = 75.
            Assert.Equal(75, progress.Percentage);
            // The speed equals the 1,000,000 advanced between the two positions.
            Assert.Equal(1_000_000, progress.Speed);
            // PositionToMByte divides by 1,000,000, so 1,500,000 gives 1.5.
            Assert.Equal(1.5, progress.PositionToMByte);
            // Finish stays null until the position reaches the total.
            Assert.Null(progress.Finish);
            progress.SetPosition(2_000_000);
            Assert.NotNull(progress.Finish);
        }

        /// <summary>
        /// Gives the test a concrete entity type to construct.
        /// </summary>
        class Row : TELNOROEntity
        {
        }

        [Fact]
        public void ActiveEntities_AreTheRowsNotDeleted()
        {
            Row live = new Row { REC_DELETED = 0 }, deleted = new Row { REC_DELETED = -1 };

            // REC_DELETED = 0 counts as active and -1 as deleted, so GetActiveEntities keeps only
            // the live row.
            Assert.Equal(new[] { live }, new[] { live, deleted }.AsQueryable().GetActiveEntities());
            Assert.True(live.IsActive());
            Assert.False(deleted.IsActive());
        }
    }
}
