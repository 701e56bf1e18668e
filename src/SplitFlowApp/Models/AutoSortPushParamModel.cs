namespace SplitFlowApp.Models
{
    /// <summary>
    /// 【自动】分拣 格口信息推送参数
    /// </summary>
    public class AutoSortPushParamModel
    {
        /// <summary>
        /// 单号
        /// </summary>
        public string BillCode { get; set; }

        /// <summary>
        /// 格口号
        /// </summary>
        public string MouthNum { get; set; }

        /// <summary>
        /// 分拣线名称
        /// </summary>
        public string SortLine { get; set; }
    }
}
