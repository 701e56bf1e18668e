using DRARELOR.Scan.ClientData.SplitFlow.Models.Enums;

namespace SplitFlowApp.Models
{
    /// <summary>
    /// Carries scan input through to the sort result, with the chute source, chute number and layer
    /// filled in later.
    /// </summary>
    public class SplitFlowResultModel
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
        /// 分拣口来源
        /// </summary>
        public MouthSourceEnum MouthSourceEnum { get; set; }

        /// <summary>
        /// (小包流程参数)上传的键盘(0/1) 或 保留字段(回传)进行 扫描/单号
        /// </summary>
        public string SortLine { get; set; }

        /// <summary>
        /// 口数
        /// </summary>
        public string MouthNum { get; set; }

        /// <summary>
        /// 层
        /// </summary>
        public string Layer { get; set; }

        /// <summary>
        /// Only the input fields are copied. Status starts false and the chute fields start null or
        /// default until a result is assigned.
        /// </summary>
        public SplitFlowResultModel(SplitFlowParamModel sf)
        {
            this.BillCode = sf.BillCode;
            this.WeightKG = sf.WeightKG;
            this.UserCode = sf.UserCode;
        }
    }
}
