namespace SplitFlowApp.Models.Api
{
    /// <summary>
    /// 枚举码格口
    /// </summary>
    public enum ApiErrEnum
    {
        /// <summary>
        /// Shares values with SortingCommonEnum, so codes must stay in step.
        /// </summary>
        Interface = 10,
        /// <summary>
        /// 客户端请求错误（包含解码、请求接口、客户端连接等其他错误）
        /// </summary>
        ClientRequest = 20,
    }
}
