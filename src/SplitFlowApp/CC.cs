/*
 * Shared constants; the date format's escaped slashes stay literal under any culture.
 */
namespace SplitFlowApp
{
    public static class CC
    {
        public const string DBName = "splitflow.xdb";
        public const string DocName = "sf";
        public const string DateTimeFormat = "yyyy\\/MM\\/dd HH:mm:ss";
    }
}
