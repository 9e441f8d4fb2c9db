/*
 * Encrypts and decrypts UTF-8 text with DES, writing through a CryptoStream into memory and
 * converting to or from Base64. Both directions derive the key and IV the same way from the key
 * string, so Decrypt recovers only text that was encrypted with the same key.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Com.ZenmeTro.Infrastructure.Utility
{
    /// <summary>
    /// DES 加解密：密钥取 MD5(key) 的前 8 位（Key 与 IV 相同），密文为 Base64
    /// </summary>
    public class DesEncrypt
    {
        public string Encrypt(string text, string key)
        {
            using (var des = Create(key))
            using (var ms = new MemoryStream())
            {
                // Disposing the CryptoStream before ms.ToArray flushes the final padded block;
                // reading any earlier would lose it.
                using (var cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    byte[] input = Encoding.UTF8.GetBytes(text);
                    cs.Write(input, 0, input.Length);
                }
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        public string Decrypt(string text, string key)
        {
            // Null or empty input returns an empty string without deriving a key.
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            // Invalid Base64 throws FormatException here.
            byte[] input = Convert.FromBase64String(text);
            using (var des = Create(key))
            using (var ms = new MemoryStream())
            {
                using (var cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write))
                {
                    cs.Write(input, 0, input.Length);
                }
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        private static DESCryptoServiceProvider Create(string key)
        {
            using (var md5 = MD5.Create())
            {
                var sb = new StringBuilder();
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(key)))
                {
                    sb.AppendFormat("{0:X2}", b);
                }
                // Takes the first eight hex characters of the uppercase MD5; for example, hash
                // bytes 1A 2B 3C 4D… give "1A2B3C4D", whose ASCII bytes form the 8-byte key.
                byte[] k = Encoding.ASCII.GetBytes(sb.ToString().Substring(0, 8));
                return new DESCryptoServiceProvider { Key = k, IV = k };
            }
        }
    }
}
