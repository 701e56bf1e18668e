using System.ComponentModel;

namespace DRARELOR.Scan.ClientData.SplitFlow.Models.Enums
{
    /// <summary>
    /// 格口生成来源枚举
    /// </summary>
    public enum MouthSourceEnum
    {
        /// <summary>
        /// 分拣线
        /// </summary>
        [Description("分拣线")]
        FenJianXian = 20,
    }
}
