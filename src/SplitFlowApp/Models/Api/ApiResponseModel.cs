namespace SplitFlowApp.Models.Api
{
    /// <summary>
    /// U端响应Model
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ApiResponseModel<T>
    {
        /// <summary>
        /// 状态 true 成功 false 失败
        /// </summary>
        public bool Status { get; set; }
        /// <summary>
        /// 消息
        /// </summary>
        public string Msg { get; set; }
        /// <summary>
        /// 错误码
        /// </summary>
        public ApiErrEnum ApiErrEnum { get; set; }
        /// <summary>
        /// 数据
        /// </summary>
        public T Data { get; set; }
    }
}
