#region NameSpaces
using System;
using System.Text;
#endregion NameSpaces

namespace TELNORO.Common.Encryption
{
    /// <summary>
    /// Description of FixedKeyGenerator.
    /// </summary>
	public class FixedKeyGenerator
    {
        /// <summary>
        /// 取得(key)的byte陣列
        /// </summary>
        /// <param name="sKey">金鑰字串</param>
        /// <returns>byte[] 金鑰byte列</returns>
		public static byte[] GetKey(string sKey)
        {
            byte b = 64;// shift characters
            // Eight steps of +5 from 64 give the byte values 69, 74, 79 ... 104, so the key is
            // always 8 bytes.
            string s = getShiftString(8, b);// get shift characters
            return System.Text.Encoding.ASCII.GetBytes(s);// get byte[] key
        }
        
        /// <summary>
        /// 取得(key)的的位移字串,byte
        /// </summary>
        /// <param name="noc">取得位移的keychar數,遞迴數</param>
        /// <param name="b">遞迴基準值</param>
        /// <returns>取得(key)的的位移字串,byte</returns>
        private static string getShiftString(int noc, byte b)
        {
            // 各數拆開平移 Keychar + 5
            int m_iInt = Convert.ToInt16(b) + 5;
            b = Convert.ToByte(m_iInt);

            // Values stay at or below 104, inside ASCII, so each byte converts to one character
            // and back unchanged.
            string s = Encoding.ASCII.GetString(new byte[] { b }, 0, 1);
            noc = noc - 1;
            // A call with noc of 1 or less still returns one character.
            if (noc > 0)
            {
                return s = s + getShiftString(noc, b);
            }
            return s;
        }
	}
}
