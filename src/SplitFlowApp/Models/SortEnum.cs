/*
 * Processing states, each with a Chinese display description: pending, succeeded, failed.
 */
using System.ComponentModel;
namespace SplitFlowApp.Models
{
    public enum SortEnum
    {
        [Description("待处理")]
        Ready = 10,
        [Description("成功")]
        OK = 20,
        [Description("失败")]
        Fail = 30,
    }
}
