namespace SplitFlowApp.Models
{
    /// <summary>
    /// 转运传参格式
    /// </summary>
    public class TranshipModel : SplitFlowBaseModel
    {
        /// <summary>
        /// The lowercase names match the JSON keys as they stand, since Newtonsoft.Json maps them
        /// by name here.
        /// </summary>
        public Transfer.TranshipTransferModel data { get; set; }
    }
    /// <summary>
    /// 分拣线切换传参格式
    /// </summary>
    public class ChangePipelineModel : SplitFlowBaseModel
    {
        /// <summary>
        /// This payload is typed, so Newtonsoft.Json fills it from the "data" object; a missing key
        /// leaves it null.
        /// </summary>
        public Transfer.SortingLineChangedDetail data { get; set; }
    }
    /// <summary>
    /// 通用传参数格式（String）
    /// </summary>
    public class SplitFlowBaseStringModel : SplitFlowBaseModel
    {
        /// <summary>
        /// 存放返回数据
        /// </summary>
        public string data { get; set; }
    }
    /// <summary>
    /// 消息对象
    /// </summary>
    public class SplitFlowBaseModel2 : SplitFlowBaseModel
    {
        /// <summary>
        /// 存放返回数据
        /// </summary>
        public object data { get; set; }
    }
    /// <summary>
    /// 通用返回值
    /// </summary>
    public class SplitFlowBaseModel
    {
        /// <summary>
        /// 消息类型
        /// </summary>
        public string action { get; set; }
        /// <summary>
        /// 消息顺序
        /// </summary>
        public int sequence { get; set; }
        /// <summary>
        /// 响应码
        /// </summary>
        public int code { get; set; }
        /// <summary>
        /// 响应信息
        /// </summary>
        public string message { get; set; }
    }
}
