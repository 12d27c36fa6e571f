/*
 * Protects strings and files in three independent ways and hashes strings with SHA-256. encrypt
 * and decrypt are a Rijndael pair that exchange Base64 text under the key and IV from genKey and
 * genVI. EncryptFile and DecryptFile are a DES pair sharing one 8-byte key that also serves as the
 * IV. cypherText shifts ASCII codes by a random amount recorded in a two-character prefix, and no
 * state is kept between calls.
 */
#region NameSpaces
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
#endregion NameSpaces

namespace TELNORO.Common.Encryption
{
	/// <summary>
	/// Description of EncryptionUtil.
	/// </summary>
	public class EncryptionUtil
	{
		#region Class declarations
		/// <summary>
		/// Selects the Rijndael implementation through SymmetricAlgorithm.Create; its defaults are
		/// CBC mode and PKCS7 padding.
		/// </summary>
		private const string CRYPTONAME_RIJNDAEL = "Rijndael";
		private const string CRYPTONAME_TRIPLEDES = "TripleDES";
		private const string INVALID_ENCRYPTED_PASSWORD_FORMAT = "Invalid encrypted password format.";
		private const string NONE = "<None>";
		private const string HINT_CHAR = "H";
        #endregion Class declarations

        [DllImport("KERNEL32.DLL", EntryPoint = "RtlZeroMemory")]
        private static extern bool ZeroMemory(IntPtr Destination, int Length);

		#region Private Method
		/// <summary>
		/// Sixteen ASCII bytes give a 128-bit Rijndael key; genVI likewise gives 16 bytes, matching
		/// the 128-bit block size an IV must equal.
		/// </summary>
		private static byte[] genKey()
		{
			UnicodeEncoding UE = new UnicodeEncoding();
			byte[] key = Encoding.ASCII.GetBytes("YOUR_16BYTE_KEY!");
			return key;
		}

		private static byte[] genVI()
		{
			UnicodeEncoding UE = new UnicodeEncoding();
			byte[] vi = Encoding.ASCII.GetBytes("YOUR_16_BYTE_IV!");
			return vi;
		}

		#endregion Private Method

		#region Public Method

		/// <summary>
		/// 產生key key
		/// </summary>
		/// <returns>回傳值</returns>
		public static string GenerateKey()
		{
			DESCryptoServiceProvider desKey = (DESCryptoServiceProvider)DESCryptoServiceProvider.Create();
			return Encoding.ASCII.GetString(desKey.Key);
		}

		public static string decrypt(string source)
		{
			SymmetricAlgorithm DESKey = SymmetricAlgorithm.Create(CRYPTONAME_RIJNDAEL);
			byte[] bArry = Convert.FromBase64String(source);
			MemoryStream mStream = new MemoryStream(bArry);
			CryptoStream cStream = new CryptoStream(mStream, DESKey.CreateDecryptor(genKey(), genVI()), CryptoStreamMode.Read);
			// Padding makes the ciphertext 1 to 16 bytes longer than the plaintext, so this buffer
			// holds the whole result; ReadAtLeast without throwing stops at the end of the data
			// and leaves the remaining bytes zero.
			byte[] buffer = new byte[bArry.Length];
			cStream.ReadAtLeast(buffer, buffer.Length, false);
			ASCIIEncoding dStream = new ASCIIEncoding();
			string tmp = dStream.GetString(buffer);
			mStream.Close();
			cStream.Close();

			StringBuilder theSb = new StringBuilder(tmp);
			// Turns the trailing zero bytes into spaces so Trim removes them; "abc" decrypts into
			// a 16-byte buffer with 3 letters and 13 zeros and comes back as "abc". Trim also
			// drops whitespace the original began or ended with.
			for (int i = theSb.Length - 1; i >= 0 && theSb[i] == 0; i--)
			{
				theSb[i] = ' ';
			}
			return theSb.ToString().Trim();
		}

		public static void DecryptFile(string sInputFilename, string sOutputFilename)
		{
			// Same eight ASCII bytes as in EncryptFile, filling both DES key and IV, so the two
			// methods reverse each other.
			string sKey = "ABCDEFGH";
			DESCryptoServiceProvider desKey = new DESCryptoServiceProvider();
			desKey.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
			desKey.IV = ASCIIEncoding.ASCII.GetBytes(sKey);

			FileStream fsread = new FileStream(sInputFilename, FileMode.Open, FileAccess.Read);
			ICryptoTransform desDecrypt = desKey.CreateDecryptor();
			CryptoStream cryStreamDecr = new CryptoStream(fsread, desDecrypt, CryptoStreamMode.Read);
			StreamWriter fsDecrypted = new StreamWriter(sOutputFilename);
			// The decrypted bytes pass through a StreamReader and StreamWriter, so they are
			// decoded as text and re-encoded rather than copied byte for byte.
			StreamReader fsread2 = new StreamReader(cryStreamDecr);
			fsDecrypted.Write(fsread2.ReadToEnd());
			fsDecrypted.Flush();
			fsDecrypted.Close();
			fsread2.Close();
		}

		/// <summary>
		/// 採用"Rijndael"演算法來將使用者的密碼源來源字串做加密成加密字串
		/// </summary>
		/// <param name="source">密碼在來源字串</param>
		/// <returns>加密後字串</returns>
		public static string encrypt(string source)
		{
			SymmetricAlgorithm DESKey = SymmetricAlgorithm.Create(CRYPTONAME_RIJNDAEL);
			ASCIIEncoding DS = new ASCIIEncoding() ;
			byte[] bStream = DS.GetBytes(source);
			// 使用記憶體流進行加密
			MemoryStream mStream = new MemoryStream();
			CryptoStream cStream = new CryptoStream(mStream, DESKey.CreateEncryptor(genKey(), genVI()), CryptoStreamMode.Write);
			cStream.Write(bStream, 0, bStream.Length);
			// Pushes out the final padded block; it must happen before mStream.ToArray or the last
			// block is lost.
			cStream.FlushFinalBlock();
			string eString = Convert.ToBase64String(mStream.ToArray());
			mStream.Close();
			cStream.Close();
			return eString;
		}

		public static void EncryptFile(string sInputFilename, string sOutputFilename)
		{
			string sKey = "ABCDEFGH";
			FileStream fsInput = new FileStream(sInputFilename, FileMode.Open, FileAccess.Read);
			FileStream fsEncrypted = new FileStream(sOutputFilename, FileMode.Create, FileAccess.Write);
			DESCryptoServiceProvider desKey = new DESCryptoServiceProvider();
			desKey.Key = ASCIIEncoding.ASCII.GetBytes(sKey);
			desKey.IV = ASCIIEncoding.ASCII.GetBytes(sKey);
			ICryptoTransform desEncrypt = desKey.CreateEncryptor();
			CryptoStream cryStreamEncr = new CryptoStream(fsEncrypted, desEncrypt, CryptoStreamMode.Write);

			byte[] bytearrayinput = new byte[fsInput.Length];
			fsInput.Read(bytearrayinput, 0, bytearrayinput.Length);
			cryStreamEncr.Write(bytearrayinput, 0, bytearrayinput.Length);
			cryStreamEncr.Close();
			fsInput.Close();
			fsEncrypted.Close();
		}

		/// <summary>
		/// Encrypt / Decrypt a input string.
		/// </summary>
		/// <param name="encrypt">
		/// true - encrypt a input string.
		/// false - decrypt a input string.
		/// </param>
		/// <param name="source">Input source string for encrypt or decrypt.</param>
		/// <returns></returns>
		public static string cypherText(bool encrypt, string source)
		{
			string result = String.Empty;
			ASCIIEncoding AE = new ASCIIEncoding();

			// Encrypt a input string.
			if (encrypt)
			{
				Random ran = new Random();

				// The upper bound of Next is exclusive, so the shift is 1 to 5.
				int iKeyLen = ran.Next(1, 6);// getKeyLen

				byte[] bArryInput = AE.GetBytes(source);

				byte[] bArryOutput = new byte[bArryInput.Length];

				for (int i = 0; i < bArryInput.Length; i++)
				{
					// Adding the shift modulo 128 keeps every code in ASCII range; 122 plus 5
					// gives 127, and 125 plus 5 wraps to 2.
					int addedValue = (Convert.ToInt16(bArryInput[i]) + iKeyLen) % 128;
					bArryOutput[i] = Convert.ToByte(addedValue);
				}

				char[] output = AE.GetChars(bArryOutput);

				byte[] bArryHC = AE.GetBytes(HINT_CHAR);
				// Records the shift as the character that far past "H": a shift of 3 gives "K".
				char[] cKeyLenHint = AE.GetChars(new byte[] { Convert.ToByte(Convert.ToInt16(bArryHC[0]) + iKeyLen) });

				StringBuilder SBKeyLenStore = new StringBuilder();
				StringBuilder SB = new StringBuilder();
				string storeKeyLen = SBKeyLenStore.Append(cKeyLenHint).ToString();
				result = SB.Append(output).ToString();

				// "az" with shift 3 becomes "d}", so the full output is "HKd}".
				return HINT_CHAR + storeKeyLen + result;
			}
			// Decrypt a input string.
			else
			{
				byte[] finalOutPut;
				byte[] bArryStore = AE.GetBytes(source);

				if (bArryStore.Length < 3)
				{
					throw new Exception(INVALID_ENCRYPTED_PASSWORD_FORMAT);
				}
				else
				{
					finalOutPut = new byte[bArryStore.Length - 2];

					// The shift is the difference between the first two characters, so "HK" gives
					// 3 and the first character need not be "H".
					int transIndex = Convert.ToInt16(bArryStore[1]) -Convert.ToInt16(bArryStore[0]);

					for (int i = 2; i < bArryStore.Length; i++)
					{
						// Adding 128 before the modulo keeps the value non-negative; 2 minus 5
						// plus 128 is 125, undoing the wrap made during encryption.
						int minusValue = (Convert.ToInt16(bArryStore[i]) - transIndex + 128) % 128;
						finalOutPut[i - 2] = Convert.ToByte(minusValue);
					}
				}

				char[] output = AE.GetChars(finalOutPut);
				StringBuilder SB = new StringBuilder();
				result = SB.Append(output).ToString();
				return result;
			}
		}
		#endregion Public Method

		#region Hash value checking

		public static string getHashValue(string source)
		{
			using (SHA256 sha = new SHA256Managed())
			{
				var bSrc = System.Text.Encoding.ASCII.GetBytes(source);
				// Hashes the ASCII bytes with SHA-256 and returns the 32-byte digest as a
				// 44-character Base64 string.
				return Convert.ToBase64String(sha.ComputeHash(bSrc));
			}
		}

		public static bool verifyHash(string source, string hashValue)
		{
			// Compares the freshly computed hash with hashValue ordinally, ignoring case.
			StringComparer comparer = StringComparer.OrdinalIgnoreCase;
			return comparer.Compare(EncryptionUtil.getHashValue(source), hashValue) == 0;
		}

		#endregion Hash value checking
	}
}
