namespace SplitFlowApp.Models.Transfer
{
    /// <summary>
    /// 转运复合实体
    /// </summary>
    public class TranshipTransferModel
    {
        /// <summary>
        /// 运行单号
        /// </summary>
        public string BillId { get; set; }
        /// <summary>
        /// 包条码
        /// </summary>
        public string Bill { get; set; }
        /// <summary>
        /// 重量
        /// </summary>
        public string WeightKG { get; set; }
        /// <summary>
        /// 分拣线（口）
        /// </summary>
        public string SortingLine { get; set; }
        /// <summary>
        /// 设备Key
        /// </summary>
        public string DeviceKey { get; set; }
        /// <summary>
        /// 用户编码
        /// </summary>
        public string UserCode { get; set; }
        /// <summary>
        /// 站点编码
        /// </summary>
        public string SiteCode { get; set; }
        /// <summary>
        /// 响应消息
        /// </summary>
        public string Message { get; set; }
    }
}
