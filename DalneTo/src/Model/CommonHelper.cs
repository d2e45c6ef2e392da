/*
 * Static helpers used across the program for JSON files and strings, text files, temporary images,
 * new ids and user and system details. The JSON file helpers can decrypt on load and encrypt on
 * save through EnvironmentModel.EncryptDecrypt, keyed by the first extra argument. SaveJson hands
 * its text to WriteFile, and LoadFile picks an encoding through GetEncoding and CheckBytes before
 * reading. The load and save helpers log failures through LogModel and return a default, empty or
 * false result. GetJson, stringify and LoadJson(string) let exceptions reach the caller.
 */
using System;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Newtonsoft.Json;
using System.Security;
using System.Security.Cryptography;
using System.Runtime.Serialization.Json;
using Microsoft.Win32;
using System.Security.Principal;
using DalneTo.Model.Login;
using DalneTo.Entity.RespondEntity;
using DalneTo.Entity.RequestEntity;
using DalneTo.Base;

namespace DalneTo.Model
{
  public class CommonHelper
  {
    /// <summary>
    /// Returns default(T), null for a class, when the file is missing or any read, decrypt or parse
    /// step fails; ConfigModel.ConfigLoad turns that null into a new T.
    /// </summary>
    public static T LoadJson<T>(string path, params string[] decryptStr)
    {
      T result = default(T);
      if (!File.Exists(path))
      {
        return result;
      }
      try
      {
        using (StreamReader sr = new StreamReader(path, Encoding.UTF8))
        {
          string str = sr.ReadToEnd();
          // With no extra arguments, params gives an empty array, so no decryption runs; only
          // decryptStr[0] is used as the key and any later entries are ignored.
          if (decryptStr != null && decryptStr.Length > 0)
          {
            str = EnvironmentModel.EncryptDecrypt.Decrypt(str, decryptStr[0], Encoding.UTF8);
          }
          StringReader sre = new StringReader(str);
          result = (T)new JsonSerializer().Deserialize(new JsonTextReader(sre), typeof(T));
        }
      }
      catch (Exception ex)
      {
        LogModel.Instance.WriteLog(LogType.Error, ex, "LoadJsonError");
      }
      return result;
    }
    public static T LoadJsonStr<T>(string str, params string[] decryptStr)
    {
      T result = default(T);
      try
      {
        if (decryptStr != null && decryptStr.Length > 0)
        {
          str = EnvironmentModel.EncryptDecrypt.Decrypt(str, decryptStr[0], Encoding.UTF8);
        }
        StringReader sre = new StringReader(str);
        result = (T)new JsonSerializer().Deserialize(new JsonTextReader(sre), typeof(T));
      }
      catch (Exception ex)
      {
        LogModel.Instance.WriteLog(LogType.Error, ex, "LoadJsonError");
      }
      return result;
    }
    /// <summary>
    /// Nothing here catches, so a serializer failure reaches the caller instead of giving an empty
    /// string.
    /// </summary>
    public static string GetJson<T>(T sourceEntity)
    {
      string Json = "";
      using (StringWriter writer = new StringWriter())
      {
        new JsonSerializer().Serialize(new JsonTextWriter(writer), sourceEntity);
        Json = writer.GetStringBuilder().ToString();
      }
      return Json;
    }
    /// <summary>
    /// 将指定的 JSON 对象转换为字符串。
    /// </summary>
    /// <param name="jsonObject">要转换为字符串的 JSON 对象。</param>
    /// <returns>包含 JSON 文本的字符串。</returns>
    public static string stringify(object jsonObject)
    {
      using (MemoryStream stream = new MemoryStream())
      {
        // This uses DataContractJsonSerializer with the object's runtime type rather than
        // Json.NET, so output follows data-contract rules; a null jsonObject throws at GetType.
        DataContractJsonSerializer serializer = new DataContractJsonSerializer(jsonObject.GetType());
        serializer.WriteObject(stream, jsonObject);
        return Encoding.UTF8.GetString(stream.ToArray());
      }
    }
    /// <summary>
    /// The extra argument is used as the encryption key, so the same key must be passed to LoadJson
    /// to read the file back; the result is WriteFile's result, or false after a logged failure.
    /// </summary>
    public static bool SaveJson<T>(string targetPath, T sourceEntity, params string[] decryptStr)
    {
      try
      {
        using (StringWriter writer = new StringWriter())
        {
          new JsonSerializer().Serialize(new JsonTextWriter(writer), sourceEntity);
          string str = writer.GetStringBuilder().ToString();
          if (decryptStr != null && decryptStr.Length > 0)
          {
            str = EnvironmentModel.EncryptDecrypt.Encrypt(str, decryptStr[0]);
          }
          return WriteFile(str, targetPath);
        }
      }
      catch (Exception ex)
      {
        LogModel.Instance.WriteLog(LogType.Error, ex, "SaveJsonError");
        return false;
      }
    }
    public static JObject LoadJson(string str)
    {

      // Only a top-level JSON object gives a result; for text such as "[1,2]" Json.NET returns a
      // JArray, which the as cast turns into null.
      return new JsonSerializer().Deserialize(new JsonTextReader(new StringReader(str))) as JObject;
    }
    public static bool WriteFile(string str, string path)
    {
      try
      {
        FileStream fs = null;

        // A new path gets its parent folder and file created first; an existing file is
        // overwritten, not appended to. Both branches write UTF-8 with a byte-order mark, which
        // the UTF-8 reader in LoadJson and the check in GetEncoding both recognise.
        if (!File.Exists(path))
        {
          DirectoryInfo info = Directory.GetParent(path);
          if (!info.Exists)
          {
            info.Create();
          }
          fs = File.Create(path);
        }
        if (fs != null)
        {
          using (StreamWriter sw = new StreamWriter(fs, Encoding.UTF8))
          {
            sw.Write(str);
          }
        }
        else
        {
          using (StreamWriter sw = new StreamWriter(path, false, Encoding.UTF8))
          {
            sw.Write(str);
          }
        }
        return true;
      }
      catch (Exception ex)
      {
        LogModel.Instance.WriteLog(LogType.Error, ex);
        return false;
      }

    }
    /// <summary>
    /// 保存图片到指定目录
    /// </summary>
    /// <param name="bmp"></param>
    /// <param name="filepath"></param>
    /// <returns></returns>
    public static bool SaveBmp(Bitmap bmp, string filepath)
    {
      try
      {
        // A null bitmap returns false without touching the disk, and a failed save is swallowed
        // without logging; the image is always PNG whatever the path's extension.
        if (bmp != null)
        {
          bmp.Save(filepath, System.Drawing.Imaging.ImageFormat.Png);
          return true;
        }
      }
      catch
      {
        return false;
      }
      return false;
    }
    /// <summary>
    /// 保存图片到临时文件夹
    /// </summary>
    /// <returns>文件路径</returns>
    public static string SaveToTmp(Bitmap bmp)
    {
      // Each call names the file from a fresh GetNewId value, so earlier images are not
      // overwritten; empty text means the save failed.
      String filepath = Path.Combine(Path.GetTempPath(), "__cydeto_" + ToolModel.Instance.GetMd5Code(GetNewId()) + ".png");

      if (!SaveBmp(bmp, filepath))
      {
        return "";
      }
      return filepath;
    }
    /// <summary>
    /// 相同的内容保存图片
    /// </summary>
    /// <param name="bmp"></param>
    /// <param name="innerStr"></param>
    /// <returns></returns>
    public static string SaveToTmp(Bitmap bmp, string innerStr)
    {
      // The same innerStr always gives the same path, and when that file exists the bitmap is not
      // written at all, so the file keeps the first image saved under that text even if bmp
      // differs or is null.
      String filepath = Path.Combine(Path.GetTempPath(), "__cydeto_" + ToolModel.Instance.GetMd5Code(innerStr) + ".png");
      if (!File.Exists(filepath))
      {
        if (!SaveBmp(bmp, filepath))
        {
          return "";
        }
        return filepath;
      }
      return filepath;
    }
    /// <summary>
    /// 指定文件名的方式保存
    /// </summary>
    /// <param name="bmp"></param>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public static string SaveToTmpFile(Bitmap bmp, string fileName)
    {
      // fileName is used as given with ".png" added, so a second save under the same name
      // overwrites the first.
      String filepath = Path.Combine(Path.GetTempPath(), fileName + ".png");

      if (!SaveBmp(bmp, filepath))
      {
        return "";
      }
      return filepath;
    }
    public static string GetNewId()
    {
      string strDate;
      string strRnd;
      // The 18-digit timestamp is followed by six digits from Next(100000, 999999), whose upper
      // bound is exclusive, giving 100000 to 999998 and an id of 24 characters.
      strDate = DateTime.Now.ToString("yyyyMMddHHmmssffff");
      Random rd = new Random((int)DateTime.Now.Ticks);
      strRnd = (rd.Next(100000, 999999)).ToString();

      return strDate + strRnd;

    }
    /// <summary>
    /// 获取文本文件内容
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public static string LoadFile(string path)
    {
      string result = "";

      if (!File.Exists(path))
      {
        return result;
      }
      try
      {
        // Files without a recognised byte-order mark are read as GB18030; the result is empty text
        // when the file is missing or reading fails.
        Encoding encoding = GetEncoding(path, Encoding.GetEncoding("GB18030"));
        using (StreamReader sr = new StreamReader(path, encoding))
        {
          result = sr.ReadToEnd();
        }
      }
      catch (Exception ex)
      {
        LogModel.Instance.WriteLog(LogType.Error, ex, "LoadFileError");
      }
      return result;
    }
    /// <summary>
    /// 判断文本编码
    /// </summary>
    /// <param name="file">文件</param>
    /// <param name="defEnc">如果编码未知的时候使用的编码(windows中文系统中大多数使用GB2312编码)</param>
    /// <returns></returns>
    static Encoding GetEncoding(string file, Encoding defEnc)
    {
      Encoding encoding;
      using (FileStream fs = File.OpenRead(file))
      {
        if (!fs.CanRead) return null;
        byte[] b = new byte[4];
        // Up to four bytes are read; a file shorter than two bytes falls through to defEnc.
        int len = fs.Read(b, 0, 4);
        if (len >= 2)
        {
          if (len >= 4)
          {
            // UTF-32 is tested first because its little-endian mark FF FE 00 00 begins with FF FE,
            // the UTF-16 little-endian mark; e.g. EF BB BF 41 passes no four-byte test and matches
            // UTF-8.
            if (CheckBytes(b, 4, 0x00, 0x00, 0xfe, 0xff)) return new UTF32Encoding(true, true);
            if (CheckBytes(b, 4, 0xff, 0xfe, 0x00, 0x00)) return new UTF32Encoding(false, true);
          }
          if (len >= 3)
          {
            if (CheckBytes(b, 3, 0xef, 0xbb, 0xbf)) return new UTF8Encoding(true);
          }
          if (CheckBytes(b, 2, 0xfe, 0xff)) return new UnicodeEncoding(true, true);
          if (CheckBytes(b, 2, 0xff, 0xfe)) return new UnicodeEncoding(false, true);
        }
        encoding = defEnc;
      }
      return encoding;
    }


    /// <summary>
    /// 判断文本编码算法所需要的函数
    /// </summary>
    /// <param name="bytes"></param>
    /// <param name="count"></param>
    /// <param name="values"></param>
    /// <returns></returns>
    private static bool CheckBytes(byte[] bytes, int count, params int[] values)
    {
      // Compares the first count bytes with values in order; callers pass a count no larger than
      // the number of bytes read.
      for (int i = 0; i < count; i++)
      {
        if (bytes[i] != values[i]) return false;
      }
      return true;
    }

    /// <summary>
    /// 返回系统IE版本
    /// </summary>
    /// <returns></returns>
    public static string GetIEVersion()
    {
      // CreateSubKey under LocalMachine opens the key for writing and creates it when absent, so
      // the method does this only as administrator and otherwise returns empty text; a missing
      // Version value gives null.
      if (IsAdministrator())
      {
        RegistryKey RKey = Registry.LocalMachine;
        RKey = RKey.CreateSubKey(@"software\Microsoft\Internet Explorer");
        if (RKey != null)
        {
          using (RKey)
          {
            return (string)RKey.GetValue("Version");
          }
        }
      }
      return "";

    }
    /// <summary>
    /// 判断当前用户是否具有管理员权限。
    /// </summary>
    /// <returns></returns>
    public static bool IsAdministrator()
    {
      // True only when the current process token holds the Administrators role.
      return new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
    }
    public static string GetUserName()
    {
      // A successful login's DisplayName comes first; otherwise the configured UserName, or "未设置"
      // when that is blank.
      ILoginModel<LoginEntity> model = GlobalModel.Instance.CurrentLoginModel;
      if (model != null && model.State == CommonState.Success)
      {
        LoginRespond respond = model.GetRepondEntity();
        if (respond != null)
        {
          return respond.Result.DisplayName;
        }
      }
      string usrName = GlobalModel.Instance.Config.UserName;
      if(string.IsNullOrWhiteSpace(usrName))
        return "未设置";
      return usrName;
    }
  }
}
