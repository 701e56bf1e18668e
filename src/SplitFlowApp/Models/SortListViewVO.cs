/*
 * Holds one row for a sort list view. The copying constructor fills it from a SortDBModel record,
 * and Status shows the SortEnum value as the text from GetDescription.
 */
using SplitFlowApp.Models.Transfer;
using System;

namespace SplitFlowApp.Models
{
    /// <summary>
    /// 分拣视图 VO
    /// </summary>
    public class SortListViewVO
    {
        public SortListViewVO()
        {

        }

        public SortListViewVO(SortDBModel m)
        {
            // m.No is turned into text with ToString. A null m would throw here, before any field
            // is set.
            No = m.No.ToString();
            BillCode = m.BillCode;
            SortEnum = m.SortEnum;
            Mouth = m.Mouth;
            Remark = m.Remark;
            CreateTime = m.CreateTime;
        }

        /// <summary>
        /// 单号
        /// </summary>
        public string No { get; set; }

        /// <summary>
        /// 运单号
        /// </summary>
        public string BillCode { get; set; }
        public SortEnum SortEnum { get; set; }

        /// <summary>
        /// Status has no setter: it is worked out from SortEnum on each read, so it follows any
        /// later change to SortEnum.
        /// </summary>
        public string Status
        {
            get
            {
                return this.SortEnum.GetDescription();
            }
        }

        /// <summary>
        /// 落格
        /// </summary>
        public string Mouth { get; set; }
        /// <summary>
        /// 备注信息
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime { get; set; }
    }
}
