using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace System
{
    /// <summary>
    /// 日志枚举
    /// </summary>
    public enum LogLevelEnum
    {
        /// <summary>
        /// 信息
        /// </summary>
        Info = 0,
        /// <summary>
        /// 调试
        /// </summary>
        Debug,
        /// <summary>
        /// 警告
        /// </summary>
        Warn,
        /// <summary>
        /// 错误
        /// </summary>
        Error,
        /// <summary>
        /// 致命
        /// </summary>
        Fatal
    }
    /// <summary>
    /// 日志辅助类
    /// </summary>
    public class XLogHelper
    {
        /// <summary>
        /// 日志消息队列
        /// </summary>
        static readonly ConcurrentQueue<string> queue = new ConcurrentQueue<string>();

        /// <summary>
        /// Manual-reset signal that wakes the background writer; the writer resets it on waking,
        /// before it drains the queue.
        /// </summary>
        static readonly ManualResetEvent manualEvent = new ManualResetEvent(false);
        /// <summary>
        /// Serialises appends to the daily file for the duration of each drain.
        /// </summary>
        static readonly ReaderWriterLockSlim lockObj = new ReaderWriterLockSlim();
        static string logdir = "Log";
        /// <summary>
        /// Defaults to Info, the lowest value, so every level is written unless configuration or
        /// SetLogLevel raises it.
        /// </summary>
        static LogLevelEnum loglevel;
        /// <summary>
        /// 静态构造函数
        /// </summary>
        static XLogHelper()
        {
            // An empty or missing logdir setting keeps the default "Log" folder under the base
            // directory.
            string logdirStr = ConfigurationManager.AppSettings["logdir"];
            if (!string.IsNullOrEmpty(logdirStr))
            {
                logdir = logdirStr;
            }

            string loglevelStr = ConfigurationManager.AppSettings["loglevel"];

            if (!string.IsNullOrEmpty(loglevelStr))
            {
                LogLevelEnum level;

                // TryParse also accepts numeric text such as "9", so IsDefined rejects values
                // outside the enum. Text that fails either check leaves the level at Info.
                if (Enum.TryParse(loglevelStr, out level) && Enum.IsDefined(typeof(LogLevelEnum), level))
                {
                    loglevel = level;
                }
            }

            // The writer loop starts once, the first time the class is touched, and runs for the
            // rest of the process.
            Task.Factory.StartNew(() =>
            {
                LogWriteThread();

            });
        }
        /// <summary>
        /// 日志消息
        /// </summary>
        /// <param name="message"></param>
        /// <param name="logEnum"></param>
        public static void WriteLine(string message, LogLevelEnum logEnum = LogLevelEnum.Info)
        {
            try
            {
                // Levels compare by numeric value, so Debug (1) ranks above Info (0). A message
                // below the threshold is dropped before any formatting.
                if (logEnum < loglevel)
                {
                    return;
                }

                int threadId = Thread.CurrentThread.ManagedThreadId;

                // -1 marks a call made outside any task; FormatLog prints it as "-".
                int taskId = Task.CurrentId != null ? Task.CurrentId.Value : -1;

                message = FormatLog(threadId, taskId, logEnum, message);

                queue.Enqueue(message);

                manualEvent.Set();

            }
            catch
            {
            }

        }
        /// <summary>
        /// 写入调试日志
        /// </summary>
        /// <param name="message"></param>
        public static void LogDebug(String message)
        {
            WriteLine(message, LogLevelEnum.Debug);
        }
        /// <summary>
        /// 写入信息日志
        /// </summary>
        /// <param name="message"></param>
        public static void LogInfo(String message)
        {
            WriteLine(message, LogLevelEnum.Info);
        }
        /// <summary>
        /// 写入警告日志
        /// </summary>
        /// <param name="message"></param>
        public static void LogWarn(String message)
        {
            WriteLine(message, LogLevelEnum.Warn);
        }
        /// <summary>
        /// 写入错误日志
        /// </summary>
        /// <param name="message"></param>
        public static void LogError(String message)
        {
            WriteLine(message, LogLevelEnum.Error);
        }
        /// <summary>
        /// 写入错误日志
        /// </summary>
        /// <param name="ex"></param>
        public static void LogError(Exception ex)
        {
            // A null exception becomes an empty message rather than being skipped.
            LogError(Convert.ToString(ex) ?? "");
        }
        /// <summary>
        /// 写入致命日志
        /// </summary>
        /// <param name="message"></param>
        public static void LogFatal(String message)
        {
            WriteLine(message, LogLevelEnum.Fatal);
        }
        /// <summary>
        /// 设置日志级别
        /// </summary>
        /// <param name="logLevel"></param>
        public static void SetLogLevel(LogLevelEnum logLevel)
        {
            loglevel = logLevel;
        }
        /// <summary>
        /// 写日志 
        /// </summary>
        private static void LogWriteThread()
        {
            while (true)
            {
                // Blocks until WriteLine signals; each wake re-arms the wait before it writes
                // everything queued so far, so a message queued during the write wakes it again.
                manualEvent.WaitOne();

                manualEvent.Reset();

                // A file that can't be opened leaves the messages queued for the next wake.
                try
                {
                    WriteTypeFileLog();
                }
                catch
                {
                }

                Thread.Sleep(1);
            }
        }
        /// <summary>
        /// 写日志文件
        /// </summary>
        private static void WriteTypeFileLog()
        {
            string dirpath = LogFilePath(logdir);

            if (!Directory.Exists(dirpath))
            {
                Directory.CreateDirectory(dirpath);
            }

            // dirpath ends with a separator when the last folder segment has no dot, giving for
            // example "Log\2020-01-31.log". One file per calendar day.
            string filepath = dirpath + DateTime.Now.ToString("yyyy-MM-dd") + ".log";

            lockObj.EnterWriteLock();

            try
            {
                WriteFilePath(filepath);
            }
            finally
            {
                lockObj.ExitWriteLock();
            }

        }
        /// <summary>
        /// 获取日志目录
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        private static string LogFilePath(string d)
        {
            string filepath = AppDomain.CurrentDomain.BaseDirectory;

            if (string.IsNullOrEmpty(d))
            {
                return filepath;
            }

            // "~/logs/app/" becomes "logs\app". If the last segment contains a dot, no separator
            // is added and the date is appended straight onto that segment.
            string dir = d.Replace("~", "").Replace("/", "\\").TrimStart('\\').TrimEnd('\\');

            int index = dir.LastIndexOf('\\') + 1;

            int length = dir.Length - index;

            // Combine keeps the relative path under the application base directory.
            filepath = System.IO.Path.Combine(filepath, dir.Substring(index, length).Contains(".") ? dir : (dir + "\\"));

            return filepath;
        }
        /// <summary>
        /// 格式化日志
        /// </summary>
        /// <param name="threadId"></param>
        /// <param name="taskId"></param>
        /// <param name="logEnum"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static string FormatLog(int threadId, int taskId, LogLevelEnum logEnum, string msg)
        {
            // The line reads time, thread id, task id or "-", level, then text, e.g. "14:03:05:123
            // 7 - Warn disk low".
            msg = string.Format("{0} {1} {2} {3}", threadId, taskId <= -1 ? "-" : taskId + "", logEnum, msg);

            return string.Format("{0:HH:mm:ss:fff} {1}", DateTime.Now, msg);
        }
        /// <summary>
        /// 写文件 
        /// </summary>
        /// <param name="d"></param>
        private static void WriteFilePath(string d)
        {
            // Opened in append mode with UTF-8, so repeated drains on one day add to the same
            // file.
            using (StreamWriter writer = new StreamWriter(d, true, Encoding.UTF8))
            {
                // Writes until the queue is empty; a failed dequeue also ends the drain.
                while (queue.Any())
                {
                    string msg;

                    if (!queue.TryDequeue(out msg))
                    {
                        break;
                    }

                    writer.WriteLine(msg);
                }
            }
        }
    }
}
