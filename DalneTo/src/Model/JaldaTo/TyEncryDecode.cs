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
                var buffer = new byte[(source.Length / 2)];
                for (var index = 0; index < (source.Length / 2); ++index)
                {
                    var num2 = Convert.ToInt32(source.Substring(index * 2, 2), 0x10);
                    buffer[index] = (byte)num2;
                }
                provider.Key = Encoding.ASCII.GetBytes(Key);
                provider.IV = Encoding.ASCII.GetBytes(Key);
                var stream = new MemoryStream();
                var stream2 = new CryptoStream(stream, provider.CreateDecryptor(), CryptoStreamMode.Write);
                stream2.Write(buffer, 0, buffer.Length);
                stream2.FlushFinalBlock();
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
                var list = new DESCryptoServiceProvider();
                var bytes = Encoding.GetEncoding("UTF-8").GetBytes(source);
                list.Key = Encoding.ASCII.GetBytes(Key);
                list.IV = Encoding.ASCII.GetBytes(Key);
                var stream = new MemoryStream();
                var stream2 = new CryptoStream(stream, list.CreateEncryptor(), CryptoStreamMode.Write);
                stream2.Write(bytes, 0, bytes.Length);
                stream2.FlushFinalBlock();
                var builder = new StringBuilder();
                foreach (var num in stream.ToArray())
                {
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
