using SplitFlowApp.Services;
using SplitFlowApp.Services.Instruct;
using System;
using DRARELOR.Scan.ClientData.SplitFlow.Models.Enums;

namespace DRARELOR.Scan.ClientData.SplitFlow.Services
{
    /// <summary>
    /// 报层
    /// </summary>
    public class SayLayerService
    {
        /// <summary>
        /// 开启
        /// </summary>
        /// <param name="protocol"></param>
        /// <param name="num"></param>
        public static void RunLayer(ProtocolEnum protocol, string num)
        {
            //校验
            if (!MouthNumService.CheckSlogan(num))
                throw new Exception("格口校验失败，格口号不小于1，当前：[" + num + "]");
            //下发指令
            InstructService.Send(protocol, num);
        }
    }
}
