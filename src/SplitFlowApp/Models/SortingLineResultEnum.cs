/*
 * Result codes the sorting line reports back, each carrying a Chinese Description attribute for
 * display.
 */
using System.ComponentModel;

namespace SplitFlowApp.Models
{
    /// <summary>
    /// 分拣线回传结果枚举
    /// </summary>
    public enum SortingLineResultEnum
    {
        /// <summary>
        /// Info, with value 0, is the success code rather than merely informational.
        /// </summary>
        [Description("成功")]
        Info = 0,
        [Description("客户端调用异常")]
        ClientError = 1,
        [Description("服务端返回异常")]
        ServerError = 2,
        [Description("扫描端传参异常")]
        InvalidParams = 3,
        [Description("警告")]
        Warn = 4,
        /// <summary>
        /// 待处理
        /// </summary>
        [Description("待处理")]
        Idle = 5,
    }
}
