/*
 * The machine number: processor id and board serial from WMI on Windows. Where WMI is missing
 * (Mono throws), the system's machine id file, else the machine and user name.
 */
using System;
using System.IO;
using System.Management;

namespace DalneTo.EnvironmentModel
{
    /// <summary>
    /// 硬件信息
    /// </summary>
    public class HardWare
    {
        /// <summary>
        /// 机器码
        /// </summary>
        public static string getMNum()
        {
            try
            {
                return GetWmi("Win32_Processor", "ProcessorId") + GetWmi("Win32_BaseBoard", "SerialNumber");
            }
            catch (Exception)
            {
            }
            foreach (var file in new[] { "/etc/machine-id", "/var/lib/dbus/machine-id" })
            {
                if (File.Exists(file))
                {
                    return File.ReadAllText(file).Trim();
                }
            }
            return Environment.MachineName + Environment.UserName;
        }

        private static string GetWmi(string table, string property)
        {
            using (var searcher = new ManagementObjectSearcher("select " + property + " from " + table))
            {
                foreach (ManagementObject item in searcher.Get())
                {
                    var value = item[property];
                    if (value != null)
                    {
                        return value.ToString().Trim();
                    }
                }
            }
            return "";
        }
    }
}
