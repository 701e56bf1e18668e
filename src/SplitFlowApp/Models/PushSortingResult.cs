using DRARELOR.Scan.ClientData.SplitFlow.Models.Enums;

namespace SplitFlowApp.Models
{
    /// <summary>
    /// Sorting result pushed upstream for one waybill. Property names stay lower camel case, so
    /// serialized field names follow them exactly.
    /// </summary>
    public class PushSortingResult
    {
        /// <summary>
        /// 运单
        /// </summary>
        public string billCode { get; set; }

        /// <summary>
        /// 分拣标识
        /// </summary>
        public string interfCode { get; set; }

        /// <summary>
        /// 分拣线
        /// </summary>
        public string lineCode { get; set; }

        /// <summary>
        /// 集包号
        /// </summary>
        public string packageCode { get; set; }

        /// <summary>
        /// 波口编号
        /// </summary>
        public string sortCode { get; set; }

        /// <summary>
        /// 托盘码
        /// </summary>
        public string trayCode { get; set; }
    }
}
