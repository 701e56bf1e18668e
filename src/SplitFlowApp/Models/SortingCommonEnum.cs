namespace SplitFlowApp.Models
{
    public enum SortingCommonEnum
    {
        /// <summary>
        /// Values step by ten, matching ApiErrEnum's Interface and ClientRequest codes.
        /// </summary>
        Interface = 10,
        /// <summary>
        /// 客户端请求错误（包含解码、请求接口、客户端连接等其他错误）
        /// </summary>
        ClientRequest = 20,
        /// <summary>
        /// 格口错误
        /// </summary>
        ErrMouth = 30,
    }
}
