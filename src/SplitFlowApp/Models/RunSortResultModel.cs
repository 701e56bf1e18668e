namespace SplitFlowApp.Models
{
    /// <summary>
    /// Outcome of one sort run: success flag, message, the shared sorting status and the chute
    /// number as text.
    /// </summary>
    public class RunSortResultModel
    {
        /// <summary>
        /// 状态
        /// </summary>
        public bool Status { get; set; }

        /// <summary>
        /// 消息
        /// </summary>
        public string Msg { get; set; }

        /// <summary>
        /// 分拣中间枚举
        /// </summary>
        public SortingCommonEnum SortingCommonEnum { get; set; }

        /// <summary>
        /// 口数
        /// </summary>
        public string MouthNum { get; set; }
    }
}
