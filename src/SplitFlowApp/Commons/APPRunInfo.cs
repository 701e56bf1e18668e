/*
 * Holds process-wide static settings: a site code, the sort-line choices and an HTTP timeout that
 * defaults to 3000.
 */
using System.Collections.Generic;
using DRARELOR.Scan.ClientData.SplitFlow.Models;

namespace SplitFlowApp.Commons
{
    /// <summary>
    /// 应用程序运行信息
    /// </summary>
    public class APPRunInfo
    {
        public static string SiteCode { get; set; }

        public static IList<ComboboxModel> SortLines { get; set; }

        public static int HttpTimeout { get; set; } = 3000;
    }
}
