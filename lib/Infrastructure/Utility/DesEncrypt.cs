using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Com.ZenmeTro.Infrastructure.Utility
{
    /// <summary>
    /// DES加密（密钥取前8个字节，同作IV），结果为Base64
    /// </summary>
    public class DesEncrypt
    {
        public string Encrypt(string text, string key)
        {
            byte[] keyBytes = Encoding.UTF8.GetBytes(key.PadRight(8).Substring(0, 8));
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(keyBytes, keyBytes), CryptoStreamMode.Write))
                {
                    byte[] data = Encoding.UTF8.GetBytes(text);
                    cs.Write(data, 0, data.Length);
                }
                return Convert.ToBase64String(ms.ToArray());
            }
        }
    }
}
