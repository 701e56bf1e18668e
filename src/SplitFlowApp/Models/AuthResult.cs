namespace SplitFlowApp.Models
{
    /// <summary>
    /// 设备授权
    /// </summary>
    public class AuthResult
    {
        /// <summary>
        /// 授权结果 True通过 false未通过
        /// </summary>
        public bool Auth { get; set; }
        /// <summary>
        /// 错误消息
        /// </summary>
        public string Msg { get; set; }

        /// <summary>
        /// 授权组织
        /// </summary>
        public string SiteCode { get; set; }

        /// <summary>
        /// 授权线路
        /// </summary>
        public string SortLine { get; set; }
    }
}
