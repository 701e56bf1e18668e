namespace DRARELOR.Scan.ClientData.Models.SplitFlow
{
    /// <summary>
    /// Code常量
    /// </summary>
    public class SplitFlowCode
    {
        /// <summary>
        /// //无效请求
        /// </summary>
        public const int InvalidRequest = 401;

        /// <summary>
        /// //未授权
        /// </summary>
        public const int UnAuthorize = 403;

        /// <summary>
        /// //获取服务器信息失败
        /// </summary>
        public const int InnerException = 500;
    }
}
