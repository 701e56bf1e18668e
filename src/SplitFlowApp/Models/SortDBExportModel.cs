using System;
using System.ComponentModel;

namespace SplitFlowApp.Models
{
    /// <summary>
    /// 导出数据库中的数据模型
    /// </summary>
    public class SortDBExportModel
    {
        public SortDBExportModel() { }

        /// <summary>
        /// 转换模型
        /// </summary>
        /// <param name="m"></param>
        public SortDBExportModel(SortDBModel m)
        {
            // The Description attributes on these properties supply the readable column titles
            // used on export.
            this.BillCode = m.BillCode;
            this.CreateTime = m.CreateTime;
            // The status column holds the enum's description text rather than its name or number.
            this.SortEnumStr = m.SortEnum.GetDescription();
            this.Mouth = m.Mouth;
            this.Remark = m.Remark;
        }

        /// <summary>
        /// 面单号
        /// </summary>
        [Description("单号")]
        public string BillCode { get; set; }

        /// <summary>
        /// 接收时间
        /// </summary>
        [Description("接收时间")]
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// 【订单状态】
        /// string 枚举描述
        /// </summary>
        [Description("状态")]
        public string SortEnumStr { get; set; }

        /// <summary>
        /// 格口
        /// </summary>
        [Description("格口")]
        public string Mouth { get; set; }

        /// <summary>
        /// 备注 addinfo
        /// </summary>
        [Description("内容")]
        public string Remark { get; set; }
    }
}
