using System;
using System.Windows.Forms;
using Newtonsoft.Json;
using SplitFlowApp.Models.Transfer;

namespace SplitFlowApp.Models
{
    /// <summary>
    /// 托运单运行事件信息
    /// </summary>
    public class RecBillEventArgs : EventArgs
    {
        /// <summary>
        /// Carries the parsed message of a received waybill to event handlers; may be null if the
        /// raiser passes null.
        /// </summary>
        public SplitFlowParamModel RunInfo { get; set; }
        public RecBillEventArgs(SplitFlowParamModel RunInfo)
        {
            this.RunInfo = RunInfo;
        }
    }

    /// <summary>
    /// 历史记录查询参数
    /// </summary>
    public class HistoryFO
    {
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime Start { get; set; }
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime End { get; set; }
        /// <summary>
        /// 单号
        /// </summary>
        public string BillCode { get; set; }
    }
}
