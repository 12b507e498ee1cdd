/*
 * Hashes a string's UTF-8 bytes with MD5 and returns the 16-byte digest as 32 lowercase hex
 * characters; byteArrayToHexString builds the text two digits per byte through byteToHexString.
 */
using System.Security.Cryptography;
using System.Text;

namespace StoreMan
{
    public static class HelperMD5
    {
        private static string[] HEX_DIGITS = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "a", "b", "c", "d", "e", "f" };
        private static int SIXTEEN = 16;
        private static string byteToHexString(byte b)
        {
            int n = b;
            if (n < 0)
            {
                n = 256 + n;
            }
            // Example: byte 171 gives d1 = 10 and d2 = 11, so "ab"; byte 5 gives "05", so each
            // byte always yields two characters.
            int d1 = n / SIXTEEN;
            int d2 = n % SIXTEEN;
            return HEX_DIGITS[d1] + HEX_DIGITS[d2];
        }

        /// <summary>
        /// 参数加密
        /// </summary>
        /// <param name="UserPwd"></param>
        /// <returns></returns>
        public static string md5Encry(string UserPwd)
        {
            MD5 md5 = MD5.Create();
            byte[] array = md5.ComputeHash(Encoding.UTF8.GetBytes(UserPwd));
            return byteArrayToHexString(array);
        }
        public static string byteArrayToHexString(byte[] b)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < b.Length; i++)
            {
                sb.Append(byteToHexString(b[i]));
            }
            return sb.ToString();
        }
    }
}
