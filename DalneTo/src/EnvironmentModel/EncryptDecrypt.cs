/*
 * Encrypts and decrypts data with Triple DES in ECB mode, using the MD5 hash of a caller-supplied
 * key as the cipher key. The byte overloads do the cipher work; the string overloads wrap them,
 * turning UTF-8 text into Base64 ciphertext and back. Text encrypted here decrypts only when the
 * same key bytes are produced on both sides.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace DalneTo.EnvironmentModel
{
    /// <summary>
    /// 
    /// </summary>
    public static class EncryptDecrypt
    {
       /// <summary>
       /// 
       /// </summary>
       /// <param name="original"></param>
       /// <param name="key"></param>
       /// <returns></returns>
        public static byte[] Encrypt(byte[] original, byte[] key)
        {
            // MD5 always yields 16 bytes, a valid Triple DES key length, so a key of any length,
            // including an empty one, can be used.
            byte[] md5_key = MakeMD5(key);
            TripleDESCryptoServiceProvider desProvider = new TripleDESCryptoServiceProvider();
            desProvider.Key = md5_key;
            desProvider.Mode = CipherMode.ECB;
            ICryptoTransform transform = desProvider.CreateEncryptor();
            // Default PKCS7 padding rounds output up to the next multiple of 8 bytes, so 5 input
            // bytes give 8 and 8 give 16.
            return transform.TransformFinalBlock(original, 0, original.Length);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private static byte[] MakeMD5(byte[] key)
        {
            MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
            return hashmd5.ComputeHash(key);
        }

       /// <summary>
       /// 
       /// </summary>
       /// <param name="encrypted"></param>
       /// <param name="key"></param>
       /// <returns></returns>
        public static byte[] Decrypt(byte[] encrypted, byte[] key)
        {
            byte[] md5_key = MakeMD5(key);
            TripleDESCryptoServiceProvider desProvider = new TripleDESCryptoServiceProvider();
            desProvider.Key = md5_key;
            desProvider.Mode = CipherMode.ECB;
            ICryptoTransform transform = desProvider.CreateDecryptor();
            // Throws if the key differs from the one used to encrypt or the data is not a whole
            // number of 8-byte blocks.
            return transform.TransformFinalBlock(encrypted, 0, encrypted.Length);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="original"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string Encrypt(string original, string key)
        {
            byte[] buff = Encoding.UTF8.GetBytes(original);
            byte[] kb = Encoding.UTF8.GetBytes(key);
            // An 8-byte ciphertext becomes a 12-character Base64 string.
            return Convert.ToBase64String(Encrypt(buff, kb));
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="encrypted"></param>
        /// <param name="key"></param>
        /// <param name="encoding"></param>
        /// <returns></returns>
        public static string Decrypt(string encrypted, string key, Encoding encoding)
        {
            try
            {
                byte[] buff = Convert.FromBase64String(encrypted);
                // Encrypt(string, string) uses UTF-8 for the key, so pass Encoding.UTF8 here or
                // the derived key will differ.
                byte[] kb = encoding.GetBytes(key);
                return encoding.GetString(Decrypt(buff, kb));
            }
            catch
            {
                // Any failure, such as invalid Base64, a wrong key or a null argument, returns the
                // string "0" instead of throwing.
                return "0";
            }
        }
    }
}
