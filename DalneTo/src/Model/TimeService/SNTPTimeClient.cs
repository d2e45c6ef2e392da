/*
 * A small SNTP (RFC 4330) client over UDP. Connect sends one request to the server given in the
 * constructor and waits at most Timeout milliseconds for the answer; ReceiveTimestamp is the
 * server's receive time in local time. SetLocalTime sets the system clock (Windows).
 */
using System;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace SNTPTime
{
    /// <summary>
    /// SNTP时间客户端
    /// </summary>
    public class SNTPTimeClient
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct SystemTime
        {
            public ushort wYear;
            public ushort wMonth;
            public ushort wDayOfWeek;
            public ushort wDay;
            public ushort wHour;
            public ushort wMinute;
            public ushort wSecond;
            public ushort wMiliseconds;
        }

        [DllImport("kernel32.dll")]
        public static extern bool SetLocalTime(ref SystemTime time);

        private static readonly DateTime Epoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private string Host { get; set; }
        private int Port { get; set; }

        /// <summary>
        /// 等待应答的毫秒数
        /// </summary>
        public int Timeout { get; set; }

        /// <summary>
        /// 服务器收到请求的时间（本地时间）
        /// </summary>
        public DateTime ReceiveTimestamp { get; private set; }

        public SNTPTimeClient(string host, string port)
        {
            Host = host;
            Port = int.Parse(port);
            Timeout = 3000;
        }

        /// <summary>
        /// 向服务器请求时间
        /// </summary>
        public void Connect()
        {
            var data = new byte[48];
            data[0] = 0x1B; //LI = 0, VN = 3, Mode = 3 (client)
            using (var client = new UdpClient())
            {
                client.Client.ReceiveTimeout = Timeout;
                client.Connect(Host, Port);
                client.Send(data, data.Length);
                var remote = new System.Net.IPEndPoint(System.Net.IPAddress.Any, 0);
                data = client.Receive(ref remote);
            }
            if (data.Length < 48 || (data[0] & 0x7) != 4)
            {
                throw new Exception("时间服务器应答无效");
            }
            ReceiveTimestamp = ReadTimestamp(data, 32).ToLocalTime();
        }

        private static DateTime ReadTimestamp(byte[] data, int offset)
        {
            ulong seconds = 0, fraction = 0;
            for (int i = 0; i < 4; i++)
            {
                seconds = (seconds << 8) | data[offset + i];
                fraction = (fraction << 8) | data[offset + 4 + i];
            }
            return Epoch.AddMilliseconds(seconds * 1000.0 + fraction * 1000.0 / 0x100000000L);
        }
    }
}
