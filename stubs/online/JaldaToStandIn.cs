/*
 * STAND-IN, not part of the program: a plain local stand-in for the online typing service that
 * IJaldaTo (JaldaToModelBase) talks to, and for the SNTP time server TimeService asks.
 * It speaks the client's own protocol: form POST whose values are TyEncryDecode hex (DES, key and
 * IV = first 8 chars of the MD5 of the service key), answers as JSON, hex-encrypted the same way
 * except for the update check and the time. It listens on 127.0.0.1 only.
 *   build:  mcs -out:stubs/online/JaldaToStandIn.exe stubs/online/JaldaToStandIn.cs
 *   run:    mono stubs/online/JaldaToStandIn.exe [--port 18080] [--sntp-port 123] [--data DIR]
 *           [--match-delay 20] [--version-code 18] [--user name:password]...
 *   client: DALNETO_SERVICES_URL=http://127.0.0.1:18080/index.php/Home/Api/
 * Users it knows: test/123456 unless --user is given. Uploaded results are kept in memory and
 * appended to DIR/achievements.txt, one JSON line each; the ids of offered matches are kept in
 * DIR/matches.txt, so results for them are taken after a restart too.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Stubs.Online
{
    public class JaldaToStandIn
    {
        private const int Success = 100, UserPasswordNoMatch = 201, UserNoExist = 202, NameOccupy = 207,
            EmailFormatError = 216, UploadError = 301;

        private readonly object _sync = new object();
        private readonly byte[] _key;
        private volatile HttpListener _listener;
        private UdpClient _udp;
        private readonly List<Dictionary<string, object>> _users = new List<Dictionary<string, object>>();
        private readonly List<Dictionary<string, object>> _matches = new List<Dictionary<string, object>>();
        private readonly HashSet<string> _mids = new HashSet<string>();

        public int Port { get; private set; }
        public int SntpPort { get; set; }
        public string DataDir { get; set; }
        public int MatchDelay { get; set; }
        public int VersionCode { get; set; }
        public List<Dictionary<string, string>> Achievements { get; private set; }

        public string BaseUrl
        {
            get { return "http://127.0.0.1:" + Port + "/index.php/Home/Api/"; }
        }

        public JaldaToStandIn(int port, string serviceKey)
        {
            Port = port;
            _key = Encoding.ASCII.GetBytes(Md5(serviceKey).Substring(0, 8));
            DataDir = ".";
            MatchDelay = 20;
            VersionCode = 18;
            Achievements = new List<Dictionary<string, string>>();
        }

        public void AddUser(string name, string password)
        {
            _users.Add(new Dictionary<string, object>
            {
                {"UserName", name}, {"Password", Md5(password)}, {"Qid", (10000 + _users.Count + 1).ToString()},
                {"DisplayName", name}, {"Name", ""}, {"Phone", ""}, {"Address", ""}, {"Email", ""}
            });
        }

        /// <summary>
        /// Starts listening; after Stop it may be started again and keeps its users, matches and results.
        /// </summary>
        public void Start()
        {
            var midFile = Path.Combine(DataDir, "matches.txt");
            if (File.Exists(midFile))
            {
                _mids.UnionWith(File.ReadAllLines(midFile));
            }
            var listener = _listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    try
                    {
                        var context = listener.GetContext();
                        try
                        {
                            Handle(context);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(context.Request.Url.AbsolutePath + " -> 400 " + ex.Message);
                            context.Response.StatusCode = 400;
                            context.Response.Close();
                        }
                    }
                    catch (Exception)
                    {
                        if (_listener != listener) return;
                    }
                }
            }) { IsBackground = true }.Start();
            if (SntpPort > 0 && _udp == null)
            {
                _udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, SntpPort));
                new Thread(ServeSntp) { IsBackground = true }.Start();
            }
        }

        public void Stop()
        {
            _listener.Close();
            _listener = null;
        }

        private void Handle(HttpListenerContext context)
        {
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            var form = new Dictionary<string, string>();
            foreach (var pair in body.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var i = pair.IndexOf('=');
                form[pair.Substring(0, i)] = Decode(pair.Substring(i + 1));
            }
            var path = context.Request.Url.AbsolutePath;
            var name = path.Substring(path.TrimEnd('/').LastIndexOf('/') + 1).TrimEnd('/');
            string answer;
            lock (_sync)
            {
                switch (name)
                {
                    case "Api": answer = Json(Update()); break;
                    case "getCurrentTime": answer = Json(new Dictionary<string, object> { { "Time", DateTime.Now }, { "TimeStamp", (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds } }); break;
                    case "setUserLogin": answer = Encry(Json(Login(form))); break;
                    case "getUserInfo": answer = Encry(Json(UserInfo(form))); break;
                    case "setUserInfo": answer = Encry(Json(ModifyUserInfo(form))); break;
                    case "getMatchNext": answer = Encry(Json(NextMatch(form))); break;
                    case "setMatchAchievement": answer = Encry(Json(Achievement(form))); break;
                    default: answer = null; break;
                }
            }
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + path + " -> " + (answer == null ? "404" : "200"));
            context.Response.StatusCode = answer == null ? 404 : 200;
            var bytes = Encoding.UTF8.GetBytes(answer ?? "not found");
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private Dictionary<string, object> Update()
        {
            return new Dictionary<string, object>
            {
                {"UpdateType", 1}, {"VersionCode", VersionCode}, {"VersionStr", "1." + VersionCode},
                {"DownloadUrl", "http://127.0.0.1:" + Port + "/download/" + VersionCode}, {"UpdateTime", DateTime.Now.ToString("yyyy-MM-dd")},
                {"UpdateContent", "版本 " + VersionCode + " 的更新说明"}, {"UpdateWay", 0}
            };
        }

        private static Dictionary<string, object> Respond(int code, object result, string msg)
        {
            return new Dictionary<string, object> { { "Code", code }, { "Result", result }, { "Msg", msg } };
        }

        private Dictionary<string, object> FindUser(string key, string value)
        {
            return _users.FirstOrDefault(u => (string)u[key] == value);
        }

        private Dictionary<string, object> Login(Dictionary<string, string> form)
        {
            var user = FindUser("UserName", Get(form, "UserName"));
            if (user == null)
            {
                return Respond(UserNoExist, null, "用户不存在");
            }
            if (!string.Equals((string)user["Password"], Get(form, "Password"), StringComparison.OrdinalIgnoreCase))
            {
                return Respond(UserPasswordNoMatch, null, "用户名或密码错误");
            }
            return Respond(Success, new Dictionary<string, object> { { "Qid", user["Qid"] }, { "DisplayName", user["DisplayName"] } }, "");
        }

        private Dictionary<string, object> UserInfo(Dictionary<string, string> form)
        {
            var user = FindUser("Qid", Get(form, "Qid"));
            if (user == null)
            {
                return Respond(UserNoExist, null, "用户不存在");
            }
            var info = new Dictionary<string, object>();
            foreach (var key in new[] { "DisplayName", "Name", "Phone", "Address", "Email" })
            {
                info[key] = user[key];
            }
            return Respond(Success, info, "");
        }

        private Dictionary<string, object> ModifyUserInfo(Dictionary<string, string> form)
        {
            var user = FindUser("Qid", Get(form, "Qid"));
            if (user == null)
            {
                return Respond(UserNoExist, null, "用户不存在");
            }
            var email = Get(form, "Email");
            if (email != "" && !Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
            {
                return Respond(EmailFormatError, null, "邮箱格式不正确");
            }
            var display = Get(form, "DisplayName");
            if (display != "" && _users.Any(u => u != user && (string)u["DisplayName"] == display))
            {
                return Respond(NameOccupy, null, "昵称已被占用");
            }
            foreach (var key in new[] { "DisplayName", "Name", "Phone", "Address", "Email" })
            {
                if (Get(form, key) != "")
                {
                    user[key] = Get(form, key);
                }
            }
            if (Get(form, "PassWord") != "")
            {
                user["Password"] = Get(form, "PassWord");
            }
            return Respond(Success, "", "修改成功");
        }

        private Dictionary<string, object> NextMatch(Dictionary<string, string> form)
        {
            if (FindUser("Qid", Get(form, "Qid")) == null)
            {
                return Respond(UserNoExist, null, "用户不存在");
            }
            if (!_matches.Any(m => (DateTime)m["StartTime"] > DateTime.Now))
            {
                var number = _matches.Count + 1;
                var content = "第" + number + "场赛文：春和景明，波澜不惊，上下天光，一碧万顷。";
                var mid = Guid.NewGuid().ToString("N").Substring(0, 12);
                _mids.Add(mid);
                Directory.CreateDirectory(DataDir);
                File.AppendAllText(Path.Combine(DataDir, "matches.txt"), mid + "\n");
                _matches.Add(new Dictionary<string, object>
                {
                    {"Mid", mid}, {"SwNumber", number}, {"Title", "本地比赛" + number}, {"Content", content},
                    {"Hash", Md5(content)}, {"Priority", 1}, {"Difficulty", 1.5}, {"Method", 1},
                    {"StartTime", DateTime.Now.AddSeconds(MatchDelay)}, {"ProvideTime", DateTime.Now}
                });
            }
            return Respond(Success, _matches.Where(m => (DateTime)m["StartTime"] > DateTime.Now.AddHours(-1)).ToList(), "");
        }

        private Dictionary<string, object> Achievement(Dictionary<string, string> form)
        {
            if (FindUser("Qid", Get(form, "Qid")) == null || !_mids.Contains(Get(form, "Mid")))
            {
                return Respond(UploadError, null, "成绩无效");
            }
            if (!Achievements.Any(a => Get(a, "CheckSum") == Get(form, "CheckSum")))
            {
                Achievements.Add(form);
                Directory.CreateDirectory(DataDir);
                File.AppendAllText(Path.Combine(DataDir, "achievements.txt"),
                    Json(form.ToDictionary(p => p.Key, p => (object)p.Value)) + "\n", new UTF8Encoding(false));
            }
            return Respond(Success, "", "上传成功");
        }

        private void ServeSntp()
        {
            while (true)
            {
                try
                {
                    var remote = new IPEndPoint(IPAddress.Any, 0);
                    var request = _udp.Receive(ref remote);
                    if (request.Length < 48)
                    {
                        continue;
                    }
                    var answer = new byte[48];
                    // In this stub the version is fixed at 3 whatever the request carries, whereas
                    // a standard SNTP server copies the request's version number into its reply.
                    answer[0] = 0x1C; // LI 0, version 3, mode 4 (server)
                    // Stratum 1 is claimed here while the reference identifier and reference
                    // timestamp (bytes 12 to 23) stay zero. A standard stratum-1 server fills them
                    // with its reference source code and last update time.
                    answer[1] = 1;
                    Array.Copy(request, 40, answer, 24, 8);
                    var now = NtpTime(DateTime.UtcNow);
                    Array.Copy(now, 0, answer, 32, 8);
                    Array.Copy(now, 0, answer, 40, 8);
                    _udp.Send(answer, answer.Length, remote);
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                catch (SocketException)
                {
                    return;
                }
            }
        }

        private static byte[] NtpTime(DateTime utc)
        {
            var ticks = (utc - new DateTime(1900, 1, 1)).Ticks;
            var seconds = (ulong)(ticks / TimeSpan.TicksPerSecond);
            var fraction = (ulong)(ticks % TimeSpan.TicksPerSecond) * 0x100000000L / TimeSpan.TicksPerSecond;
            var value = (seconds << 32) | fraction;
            var bytes = new byte[8];
            for (var i = 0; i < 8; i++)
            {
                bytes[i] = (byte)(value >> (56 - i * 8));
            }
            return bytes;
        }

        private static string Get(Dictionary<string, string> form, string key)
        {
            string value;
            return form.TryGetValue(key, out value) ? value : "";
        }

        private static string Md5(string text)
        {
            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
            }
        }

        private string Encry(string text)
        {
            using (var des = new DESCryptoServiceProvider { Key = _key, IV = _key })
            {
                var bytes = Encoding.UTF8.GetBytes(text);
                return string.Concat(des.CreateEncryptor().TransformFinalBlock(bytes, 0, bytes.Length).Select(b => b.ToString("X2")));
            }
        }

        private string Decode(string hex)
        {
            using (var des = new DESCryptoServiceProvider { Key = _key, IV = _key })
            {
                var bytes = Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
                return Encoding.UTF8.GetString(des.CreateDecryptor().TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }

        private static string Json(object value)
        {
            if (value == null)
            {
                return "null";
            }
            if (value is string)
            {
                var sb = new StringBuilder("\"");
                foreach (var c in (string)value)
                {
                    sb.Append(c == '"' || c == '\\' ? "\\" + c : c < ' ' ? "\\u" + ((int)c).ToString("x4") : c.ToString());
                }
                return sb.Append('"').ToString();
            }
            if (value is DateTime)
            {
                return "\"" + ((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss") + "\"";
            }
            if (value is IDictionary)
            {
                var dic = (IDictionary)value;
                return "{" + string.Join(",", dic.Keys.Cast<object>().Select(k => Json(k.ToString()) + ":" + Json(dic[k]))) + "}";
            }
            if (value is IEnumerable)
            {
                return "[" + string.Join(",", ((IEnumerable)value).Cast<object>().Select(Json)) + "]";
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static void Main(string[] args)
        {
            int port = 18080;
            var server = new JaldaToStandIn(0, "YOUR_SERVICE_KEY") { SntpPort = 123 };
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--sntp-port": server.SntpPort = int.Parse(args[i + 1]); break;
                    case "--data": server.DataDir = args[i + 1]; break;
                    case "--match-delay": server.MatchDelay = int.Parse(args[i + 1]); break;
                    case "--version-code": server.VersionCode = int.Parse(args[i + 1]); break;
                    case "--user":
                        var parts = args[i + 1].Split(new[] { ':' }, 2);
                        server.AddUser(parts[0], parts[1]);
                        break;
                }
            }
            if (!args.Contains("--user"))
            {
                server.AddUser("test", "123456");
            }
            server.Port = port;
            server.Start();
            Console.WriteLine("stand-in service: " + server.BaseUrl + "  SNTP: udp 127.0.0.1:" + server.SntpPort);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
