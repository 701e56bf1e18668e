using LiteDB;
using System;
using System.ComponentModel;

namespace SplitFlowApp.Models
{
    /// <summary>
    /// 本地缓存数据类
    /// </summary>
    public class SortDBModel
    {
        /// <summary>
        /// 获取key方式
        /// </summary>
        public static string GetKeyFunc(SortDBModel m)
        {
            // The key has second precision only, so two scans of the same waybill within one
            // second give the same key; a null BillCode yields a key starting with "_".
            return string.Format("{0}_{1:yyyy-MM-dd HH:mm:ss}", m.BillCode, m.CreateTime);
        }
        /// <summary>
        /// 编号
        /// </summary>
        [Description("编号")]
        public int Id { get; set; }
        /// <summary>
        /// 序号
        /// </summary>
        [Description("序号")]
        public int No { get; set; }
        /// <summary>
        /// 单号
        /// </summary>
        [Description("单号")]
        public string BillCode { get; set; }
        /// <summary>
        /// 重量
        /// </summary>
        [Description("重量")]
        public string WeightKG { get; set; }
        /// <summary>
        /// 分拣线
        /// </summary>
        [Description("分拣线")]
        public string SortLine { get; set; }
        /// <summary>
        /// 人员
        /// </summary>
        [Description("人员")]
        public string UserCode { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        [Description("状态")]
        public SortEnum SortEnum { get; set; }
        /// <summary>
        /// 格口
        /// </summary>
        [Description("格口")]
        public string Mouth { get; set; }
        /// <summary>
        /// 内容
        /// </summary>
        [Description("内容")]
        public string Remark { get; set; }
        /// <summary>
        /// 接收时间
        /// </summary>
        [Description("接收时间")]
        public DateTime CreateTime { get; set; }
        /// <summary>
        /// Id stays 0 until set; LiteDB treats an int Id of 0 as unset and assigns one on insert.
        /// </summary>
        public SortDBModel()
        {
            // Local time is stamped at construction, so a record loaded from LiteDB gets this
            // value first and then the stored one if the document holds it.
            CreateTime = DateTime.Now;
        }
    }
}
