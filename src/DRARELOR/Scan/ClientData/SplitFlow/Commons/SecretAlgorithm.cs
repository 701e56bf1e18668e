/*
 * Hash and encoding helpers. The MD5 methods return a Base64 digest, raw digest bytes read back as
 * text, or a hex digest. The RSA methods encrypt to Base64 and decrypt from Base64 using the key
 * held in the "Navis" CSP key container. Text passed to and from RSA is converted with
 * Encoding.Default.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace DRARELOR.Scan.ClientData.SplitFlow.Commons
{
    /// <summary>
    /// 加密算法 MD5
    /// </summary>
    public class SecretAlgorithm
    {

        public static string Md5Encrypt(string sourceStr)
        {
            MD5CryptoServiceProvider mD5CryptoServiceProvider = new MD5CryptoServiceProvider();
            byte[] bytes = Encoding.Default.GetBytes(sourceStr);
            byte[] inArray = mD5CryptoServiceProvider.ComputeHash(bytes);
            // A 16-byte MD5 digest encodes to a 24-character Base64 string.
            return Convert.ToBase64String(inArray);
        }

        public static string Md5Encrypt2(string sourceStr)
        {
            MD5CryptoServiceProvider mD5CryptoServiceProvider = new MD5CryptoServiceProvider();
            byte[] bytes = Encoding.Default.GetBytes(sourceStr);
            byte[] hash = mD5CryptoServiceProvider.ComputeHash(bytes);
            // The hash bytes are decoded as text rather than hex, so the result depends on the
            // system's default encoding.
            return Encoding.Default.GetString(hash);
        }

        public static string ToMd5Only(string password, int bit = 32)
        {
            StringBuilder stringBuilder = new StringBuilder();
            // The input is encoded as gb2312 before hashing, so non-ASCII text hashes differently
            // than in the other MD5 methods.
            byte[] array = new MD5CryptoServiceProvider().ComputeHash(Encoding.GetEncoding("gb2312").GetBytes(password));
            for (int i = 0; i < array.Length; i++)
            {
                stringBuilder.Append(array[i].ToString("x2"));
            }
            if (bit != 16)
            {
                if (bit != 32)
                {
                    // Only bit values of 16 and 32 are supported. Any other value returns an empty
                    // string.
                    return string.Empty;
                }
                return stringBuilder.ToString();
            }
            else
            {
                // The 16-character form is the middle of the 32-character hex digest, starting at
                // index 8.
                return stringBuilder.ToString().Substring(8, 16);
            }
        }

        public static string RsaEncrypt(string sourceStr)
        {
            string result;
            using (RSACryptoServiceProvider rSACryptoServiceProvider = new RSACryptoServiceProvider(new CspParameters
            {
                KeyContainerName = "Navis"
            }))
            {
                byte[] bytes = Encoding.Default.GetBytes(sourceStr);
                // Passing false selects PKCS#1 v1.5 padding, which limits how long the plaintext
                // can be for a given key size.
                byte[] inArray = rSACryptoServiceProvider.Encrypt(bytes, false);
                result = Convert.ToBase64String(inArray);
            }
            return result;
        }

        public static string RsaDesEncrypt(string codingStr)
        {
            string result;
            using (RSACryptoServiceProvider rSACryptoServiceProvider = new RSACryptoServiceProvider(new CspParameters
            {
                KeyContainerName = "Navis"
            }))
            {
                // The input must be Base64, as produced by RsaEncrypt. Other text throws a
                // FormatException here.
                byte[] array = Convert.FromBase64String(codingStr);
                byte[] bytes = rSACryptoServiceProvider.Decrypt(array, false);
                result = Encoding.Default.GetString(bytes);
            }
            return result;
        }

        public static string ToBase64(string str)
        {
            byte[] bytes = Encoding.Default.GetBytes(str);
            return Convert.ToBase64String(bytes);
        }
    }
}
