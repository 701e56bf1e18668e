namespace SplitFlowApp.Models
{
    /// <summary>
    /// Request for an automatic sort. Weight stays a string, so it is passed on unparsed.
    /// </summary>
    public class AutoSortParamModel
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

        /// <summary>
        /// (小包流程参数)上传的键盘(0/1) 或 保留字段(回传)进行 扫描/单号
        /// </summary>
        public string SortLine { get; set; }

        public AutoSortParamModel()
        {

        }
        /// <summary>
        /// Copies only waybill, weight and user. SortLine stays null because the source model has
        /// no such field.
        /// </summary>
        public AutoSortParamModel(SplitFlowParamModel runInfo)
        {
            this.BillCode = runInfo.BillCode;
            this.WeightKG = runInfo.WeightKG;
            this.UserCode = runInfo.UserCode;
        }
    }
}
