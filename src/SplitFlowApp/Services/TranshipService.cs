/*
 * Sends transfer sorting parameters to the shared sorting service with ProtocolEnum.None and
 * returns that service's result unchanged.
 */
using SplitFlowApp.Models;
using DRARELOR.Scan.ClientData.SplitFlow.Models;
using DRARELOR.Scan.ClientData.SplitFlow.Models.Enums;
using DRARELOR.Scan.ClientData.SplitFlow.Services;
using DRARELOR.Scan.Model;

namespace SplitFlowApp.Services
{
    public class TranshipService
    {
        /// <summary>
        /// 中转：发送数据
        /// </summary>
        /// <param name="para"></param>
        /// <returns></returns>
        public static RunSortResultModel Send(AutoSortParamModel para)
        {
            return AutoSortingService.RunSorting(para, ProtocolEnum.None);
        }
    }
}
