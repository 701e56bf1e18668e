/*
 * Reads the entry assembly's file version once, in the static constructor, and exposes it through
 * FileVersion.
 */
using System.Reflection;

namespace System
{
    /// <summary>
    /// 我的环境
    /// </summary>
    public static class MyEnvironment
    {
        /// <summary>
        /// 文件版本
        /// </summary>
        public static string FileVersion { get; private set; }

        /// <summary>
        /// 静态构造函数
        /// </summary>
        static MyEnvironment()
        {
            Assembly entryAssembly = Assembly.GetEntryAssembly();

            // The entry assembly can be null, for example under an unmanaged host, so the
            // attribute lookup is skipped then.
            AssemblyFileVersionAttribute versionAttribute = entryAssembly != null ? entryAssembly.GetCustomAttribute<AssemblyFileVersionAttribute>() : null;

            // Falls back to an empty string, so FileVersion is never null.
            FileVersion = versionAttribute?.Version ?? "";
        }
    }
}
