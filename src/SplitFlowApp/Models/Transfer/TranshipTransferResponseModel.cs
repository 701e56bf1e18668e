namespace SplitFlowApp.Models.Transfer
{
    /// <summary>
    /// 转运复合结果
    /// </summary>
    public class TranshipTransferResponseModel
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
        /// 响应状态，true 成功,false 失败
        /// </summary>
        public bool Status { get; set; }
        /// <summary>
        /// 层
        /// </summary>
        public string Layer { get; set; }
        /// <summary>
        /// 结果
        /// </summary>
        public SortingLineResultEnum Result { get; set; }
        /// <summary>
        /// 状态消息
        /// </summary>
        public string Message { get; set; }

    }
}
