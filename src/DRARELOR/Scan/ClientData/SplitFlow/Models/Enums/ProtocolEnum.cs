using System.ComponentModel;

namespace DRARELOR.Scan.ClientData.SplitFlow.Models.Enums
{
    /// <summary>
    /// 响应类型枚举
    /// </summary>
    public enum ProtocolEnum
    {
        /// <summary>
        /// PLC
        /// </summary>
        [Description("PLC")]
        PLC = 10,
        /// <summary>
        /// SerialPort
        /// </summary>
        [Description("串口")]
        SerialPort = 20,
        /// <summary>
        /// 原始格口
        /// </summary>
        [Description("原始格口")]
        OriginalMouthNum = 30,
        /// <summary>
        /// 无动作
        /// </summary>
        [Description("无动作")]
        None = 90,
    }
}
