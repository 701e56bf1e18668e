/*
 * Loads the saved split-flow configuration and makes it the current one, so later reads of
 * SplitFlowCfgModel.Current find it.
 */
using DRARELOR.Scan.ClientData.SplitFlow.Models;
using DRARELOR.Scan.ClientData.SplitFlow.Services;

namespace DRARELOR.Scan.ClientData.Implement.UPSProvider
{
    /// <summary>
    /// 启动时的文件初始化
    /// </summary>
    public static class NorrarelUpsHelper
    {
        /// <summary>
        /// 读取已保存的配置作为当前配置，各HTTP服务首次使用时据此取得域名
        /// </summary>
        public static void 文件初期化()
        {
            SplitFlowCfgModel.SetCurrent(SplitFlowCfgService.Get());
        }
    }
}
