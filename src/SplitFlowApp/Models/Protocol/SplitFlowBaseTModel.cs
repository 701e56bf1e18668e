namespace SplitFlowApp.Models.Protocol
{
    /// <summary>
    /// U端协议Model基类
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class SplitFlowBaseTModel<T> : SplitFlowBaseModel
    {
        /// <summary>
        /// 传输数据
        /// </summary>
        public T data { get; set; }
    }
}
