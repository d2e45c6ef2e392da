/*
 * Appends entries to one log file per day, named yyyy-MM-dd.Log under the save path, and creates
 * the folder and file when needed. WriteLog formats a typed entry with a timestamp, the exception
 * message and stack trace, and any extra values. WriteNormalText writes a raw string, and
 * WriteFlag writes a separator through it. Both writers hold the same Mutex, so writes from
 * different threads do not interleave. Whenever the day's file is new or empty, a header with
 * system, process memory, version and machine key details is written first. Any failure while
 * writing is swallowed, and the writer and mutex are always released.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using DalneTo.Data;

namespace DalneTo.Model
{
    /// <summary>
    /// 日志相关
    /// </summary>
    public class LogModel
    {
        /// <summary>
        /// 实例对象
        /// </summary>
        public static LogModel Instance { get; set; }

        /// <summary>
        /// 日志保存路径
        /// </summary>
        string SavePath { get; set; }
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="path"></param>
        public LogModel(string path)
        {
            SavePath = path;
            // The Mutex is unnamed, so it orders writes only among threads that share this
            // instance.
            this.Mutex = new Mutex();
        }

        Mutex Mutex { get; set; }

        /// <summary>
        /// 写入日志
        /// </summary>
        /// <param name="logType">日志的类型</param>
        /// <param name="exception">可能存在的异常</param>
        /// <param name="strings">其余的信息</param>
        public void WriteLog(LogType logType, Exception exception, params object[] strings)
        {
            // The mutex is held until the finally block, so the check, create and append steps run
            // as one unit.
            this.Mutex.WaitOne();       //阻止当前线程

            StreamWriter sw = null;
            try
            {
                if (!Directory.Exists(SavePath))
                {
                    Directory.CreateDirectory(SavePath);
                }
                // The file name comes from the current date, so entries written after midnight go
                // to a new file that gets its own header.
                string logFileName = SavePath+"\\" +DateTime.Now.ToString("yyyy-MM-dd")+ ".Log";

                bool isNewFile = false;
                if (!File.Exists(logFileName))
                {
                    // File.Create returns an open stream; disposing it at once lets AppendText
                    // open the file.
                    using (File.Create(logFileName)) { };
                    isNewFile = true;
                }
                sw = File.AppendText(logFileName);
                if (isNewFile)
                {
                    LogAdjust(sw);
                }
                else
                {
                    // An existing file still gets the header if it is zero bytes long, e.g. a file
                    // that was created but never written to.
                    FileInfo fi = new FileInfo(logFileName);
                    if (fi.Length == 0)
                    {
                        LogAdjust(sw);
                    }
                }
                StringBuilder builder = new StringBuilder();
                builder.AppendLine("---日志类型---[" + GetLogType(logType) + "]---记录时间---[" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff]:"));
                // A null exception adds no message lines, and the stack trace line is added only
                // when the trace is non-empty, as with an exception that was never thrown.
                if (exception != null)
                {
                    builder.AppendLine("---消息正文---[" + exception.Message + "]");
                    if (!string.IsNullOrEmpty(exception.StackTrace))
                    {
                        builder.AppendLine("---堆栈追踪---[" + exception.StackTrace + "]");
                    }
                }
                // Each extra value goes on its own dash-prefixed line through string
                // concatenation, where null gives an empty line. The closing bracket has no
                // newline; the WriteLine of the builder ends the entry.
                if (strings != null && strings.Length > 0)
                {
                    builder.AppendLine("---其它信息---[");
                    foreach (object str in strings)
                    {
                        builder.AppendLine("--------------" + str);
                    }
                    builder.Append("]");
                }
                sw.WriteLine(builder);
            }
            catch (Exception)
            {
            }
            finally
            {
                // sw is still null if a step before AppendText failed, so there is nothing to
                // close.
                if (sw != null)
                {
                    sw.Close();
                }
                // Releasing in finally keeps a failed write from blocking later writers.
                this.Mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// 写入一般文本文件
        /// </summary>
        /// <param name="str"></param>
        public void WriteNormalText(string str)
        {
            // This uses the same lock as WriteLog, so plain text and typed entries never overlap
            // in the file.
            this.Mutex.WaitOne();       //阻止当前线程

            StreamWriter sw = null;
            try
            {
                if (!Directory.Exists(SavePath))
                {
                    Directory.CreateDirectory(SavePath);
                }
                string logFileName = SavePath + "\\" + DateTime.Now.ToString("yyyy-MM-dd") + ".Log";

                bool isNewFile = false;
                if (!File.Exists(logFileName))
                {
                    using (File.Create(logFileName)) { };
                    isNewFile = true;
                }
                sw = File.AppendText(logFileName);
                if (isNewFile)
                {
                    LogAdjust(sw);
                }
                else
                {
                    FileInfo fi = new FileInfo(logFileName);
                    if (fi.Length == 0)
                    {
                        LogAdjust(sw);
                    }
                }

                // The text is written verbatim, with no type or timestamp line.
                sw.WriteLine(str);
            }
            catch (Exception)
            {
                
            }
            finally
            {
                if (sw!=null)
                {
                    sw.Close();
                }
                this.Mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// 写入空白隔离标记
        /// </summary>
        public void WriteFlag()
        {
            // The embedded newlines put a blank line before and after the separator.
            WriteNormalText("\n==============================================\n");
        }
        
        /// <summary>
        /// Log头部信息，不仅仅是调整
        /// </summary>
        /// <param name="sw"></param>
        private void LogAdjust(StreamWriter sw)
        {
            var logBuilder = new StringBuilder();
            logBuilder.AppendLine(@"【添雨跟打器极致版日志文件】");
            logBuilder.AppendLine(@"生成时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
            logBuilder.AppendLine(@"系统版本：" + Environment.OSVersion);
            logBuilder.AppendLine(@"是否64位：" + Environment.Is64BitOperatingSystem.ToString());
            logBuilder.AppendLine(@"机器名称：" + Environment.MachineName);
            System.Diagnostics.Process proc = System.Diagnostics.Process.GetCurrentProcess();
            // WorkingSet64 is this process's working set, and integer division truncates it; e.g.
            // 52,428,800 bytes gives "50M (51200KB)".
            var mString = proc.WorkingSet64 / 1024 / 1024 + "M (" + proc.WorkingSet64 / 1024 + "KB)";
            logBuilder.AppendLine(@"物理内存：" + mString);
            logBuilder.AppendLine(@"版本号："+FormInfo.FormTitleAndVersion);
            logBuilder.AppendLine(@"InnerVersion："+FormInfo.LittleVersion);
            logBuilder.AppendLine(@"VersionCode："+FormInfo.VersionCode);
            // The machine key is read when the header is written, so a file started before the key
            // is derived records the value FormInfo holds at that moment.
            logBuilder.AppendLine(@"MachineKey：" + FormInfo.MachineKey);
            sw.WriteLine(logBuilder.ToString());
        }

        /// <summary>
        /// 获取日志类型
        /// </summary>
        /// <param name="gType"></param>
        /// <returns></returns>
        private static string GetLogType(LogType gType)
        {
            // Values without a case of their own fall to the default and get the same text as
            // Info.
            switch (gType)
            { 
                case LogType.ClipboardError:
                    return "剪切板的错误";
                case LogType.ConfigError:
                    return "配置相关错误";
                case LogType.Error:
                    return "程序通常错误";
                case LogType.Info:
                    return "程序日常信息";
                case LogType.ServiceError:
                    return "服务调用异常";
                case LogType.TimeServiceError:
                    return "时间服务异常";
                default:
                    return "程序日常信息";
            }
        
        }
    }
}
