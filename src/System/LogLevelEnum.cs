/*
 * Log severity levels, ascending by implicit value from Debug (0) to Fatal (4).
 */
namespace System
{
    /// <summary>
    /// 日志级别
    /// </summary>
    public enum LogLevelEnum
    {
        Debug,
        Info,
        Warn,
        Error,
        Fatal
    }
}
