using System;
using System.Security.Cryptography;
using System.Text;

namespace UniPlug
{
    /// <summary>
    /// AES-256 (CBC, PKCS7) with the key set by Init: the key is the SHA-256 of the given text.
    /// enc gives base64 of a random IV followed by the cipher text; dec reverses it and gives
    /// null for text that does not decrypt with this key.
    /// </summary>
    public class CAES256
    {
        private static byte[] m_key = null;

        public static void Init(string key)
        {
            m_key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
        }

        public static string enc(string text)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = m_key;
                aes.GenerateIV();
                byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV);
                byte[] result = new byte[aes.IV.Length + cipher.Length];
                Buffer.BlockCopy(aes.IV, 0, result, 0, aes.IV.Length);
                Buffer.BlockCopy(cipher, 0, result, aes.IV.Length, cipher.Length);
                return Convert.ToBase64String(result);
            }
        }

        public static string dec(string text)
        {
            try
            {
                byte[] data = Convert.FromBase64String(text);
                using (Aes aes = Aes.Create())
                {
                    aes.Key = m_key;
                    byte[] iv = new byte[16];
                    Buffer.BlockCopy(data, 0, iv, 0, iv.Length);
                    byte[] plain = aes.DecryptCbc(new ReadOnlySpan<byte>(data, iv.Length, data.Length - iv.Length), iv);
                    return new UTF8Encoding(false, true).GetString(plain);
                }
            }
            catch (Exception e)
            {
                CUniPlug.DebugLog("decrypt failed : " + e.Message);
                return null;
            }
        }
    }
}
