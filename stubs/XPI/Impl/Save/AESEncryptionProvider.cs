// Stand-in for the platform's AES save encryption (XPI.Impl.Save): AES-256-CBC from the BCL.
// The key is derived from the key string by SHA-256; without a given IV each output starts with a
// random one.
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace XPI.Impl.Save
{
    public class AESEncryptionProvider : global::XPI.Save.IEncryptionProvider
    {
        readonly byte[] _key;
        readonly byte[] _iv;

        /// <param name="iv">A fixed IV string (hashed to 16 bytes), or null for a random IV per output.</param>
        /// <param name="key">Any string; the same string decrypts what it encrypted.</param>
        public AESEncryptionProvider(string iv, string key)
        {
            using (var sha = SHA256.Create())
            {
                _key = sha.ComputeHash(Encoding.UTF8.GetBytes(key ?? ""));
            }
            if (iv != null)
            {
                using (var md5 = MD5.Create())
                {
                    _iv = md5.ComputeHash(Encoding.UTF8.GetBytes(iv));
                }
            }
        }

        public byte[] Encrypt(byte[] data)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = _key;
                var iv = _iv ?? aes.IV;
                using (var output = new MemoryStream())
                {
                    if (_iv == null)
                    {
                        output.Write(iv, 0, iv.Length);
                    }
                    using (var encryptor = aes.CreateEncryptor(_key, iv))
                    using (var crypto = new CryptoStream(output, encryptor, CryptoStreamMode.Write))
                    {
                        crypto.Write(data, 0, data.Length);
                    }
                    return output.ToArray();
                }
            }
        }

        /// <summary>Throws CryptographicException when the data was not made with this key.</summary>
        public byte[] Decrypt(byte[] data)
        {
            using (var aes = Aes.Create())
            {
                var offset = 0;
                var iv = _iv;
                if (iv == null)
                {
                    iv = new byte[16];
                    System.Array.Copy(data, iv, 16);
                    offset = 16;
                }
                using (var decryptor = aes.CreateDecryptor(_key, iv))
                {
                    return decryptor.TransformFinalBlock(data, offset, data.Length - offset);
                }
            }
        }
    }
}
