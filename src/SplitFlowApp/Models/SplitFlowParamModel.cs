namespace SplitFlowApp.Models
{
    /// <summary>
    /// Scan input for one parcel: waybill code, weight as text and operator.
    /// </summary>
    public class SplitFlowParamModel
    {
        /// <summary>
        /// 条码 运单号
        /// </summary>
        public string BillCode { get; set; }

        /// <summary>
        /// 重量
        /// </summary>
        public string WeightKG { get; set; }

        /// <summary>
        /// 用户信息
        /// </summary>
        public string UserCode { get; set; }
    }
}
