/*
 * Encrypts login cookie values with AES into Base64 and decrypts them back. Both directions build
 * the cipher through CreateAes, so key and IV depend only on the LoginCookieKey setting. A value
 * encrypted under an earlier key no longer decrypts to its text.
 */
using System;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;

namespace Com.ZenmeTro.M.WebStore.App_Start
{
    /// <summary>
    /// 登录cookie加解密（AES，密钥取自appSettings的LoginCookieKey）
    /// </summary>
    public static class Security
    {
        private static Aes CreateAes()
        {
            Aes aes = Aes.Create();
            using (SHA256 sha = SHA256.Create())
            {
                // SHA-256 of the setting gives 32 bytes, used whole as an AES-256 key, and its
                // first 16 bytes also serve as the IV.
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(ConfigurationManager.AppSettings["LoginCookieKey"]));
                aes.Key = hash;
                aes.IV = new byte[16];
                Array.Copy(hash, aes.IV, 16);
            }
            return aes;
        }

        public static string EncryptString(string text)
        {
            using (Aes aes = CreateAes())
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                byte[] data = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }

        /// <summary>
        /// 解密；无法解密时返回空字符串
        /// </summary>
        public static string DecrypteString(string text)
        {
            // Bad Base64, a wrong key or bad padding give ""; a null text is not caught here and
            // throws ArgumentNullException.
            try
            {
                using (Aes aes = CreateAes())
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] data = Convert.FromBase64String(text);
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
                }
            }
            catch (FormatException)
            {
                return "";
            }
            catch (CryptographicException)
            {
                return "";
            }
        }
    }
}
