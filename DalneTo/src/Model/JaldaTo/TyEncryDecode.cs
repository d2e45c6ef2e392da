/*
 * DES encryption with hex text encoding for service traffic. The key is the first eight characters
 * of ToolModel's MD5 code for the given string. Their ASCII bytes serve as both the DES key and
 * the IV, which gives the eight bytes DES requires. Encry turns UTF-8 text into DES bytes and then
 * into uppercase hex, and Decode reverses those steps. Neither throws: Decode returns "0" and
 * Encry returns an empty string on any error.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace DalneTo.Model.JaldaTo
{
    public class TyEncryDecode : IEncryDecode
    {
        private string Key { get; set; }

        public TyEncryDecode(string key)
        {
            Key = ToolModel.Instance.GetMd5Code(key).Substring(0, 8);
        }

        public String Decode(String source)
        {
            try
            {
                var provider = new DESCryptoServiceProvider();
                // Each pair of hex characters becomes one byte, so "0A1F" gives {0x0A, 0x1F}. An
                // odd trailing character is dropped.
                var buffer = new byte[(source.Length / 2)];
                for (var index = 0; index < (source.Length / 2); ++index)
                {
                    buffer[index] = (byte)Convert.ToInt32(source.Substring(index * 2, 2), 0x10);
                }
                provider.Key = Encoding.ASCII.GetBytes(Key);
                provider.IV = Encoding.ASCII.GetBytes(Key);
                var stream = new MemoryStream();
                var cryptoStream = new CryptoStream(stream, provider.CreateDecryptor(), CryptoStreamMode.Write);
                cryptoStream.Write(buffer, 0, buffer.Length);
                cryptoStream.FlushFinalBlock();
                return Encoding.UTF8.GetString(stream.ToArray());
            }
            catch (Exception)
            {
                return "0";
            }
        }

        public String Encry(String source)
        {
            try
            {
                var provider = new DESCryptoServiceProvider();
                var bytes = Encoding.GetEncoding("UTF-8").GetBytes(source);
                provider.Key = Encoding.ASCII.GetBytes(Key);
                provider.IV = Encoding.ASCII.GetBytes(Key);
                var stream = new MemoryStream();
                var cryptoStream = new CryptoStream(stream, provider.CreateEncryptor(), CryptoStreamMode.Write);
                cryptoStream.Write(bytes, 0, bytes.Length);
                cryptoStream.FlushFinalBlock();
                var builder = new StringBuilder();
                foreach (var num in stream.ToArray())
                {
                    // X2 writes exactly two uppercase hex digits per byte, which is the layout
                    // Decode reads back.
                    builder.AppendFormat("{0:X2}", num);
                }
                return builder.ToString();
            }
            catch (Exception)
            {
            }
            return "";
        }
    }
}
