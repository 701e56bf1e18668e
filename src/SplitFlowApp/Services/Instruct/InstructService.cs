/*
 * Routes a chute action command to the sender that matches the chosen protocol, after trimming the
 * chute number.
 */
using System;
using DRARELOR.Scan.ClientData.SplitFlow.Models.Enums;
using DRARELOR.Scan.ClientData.SplitFlow.Services;

namespace SplitFlowApp.Services.Instruct
{
    public class InstructService
    {
        /// <summary>
        /// 发送格口动作指令
        /// </summary>
        /// <param name="protocol">格口动作指令协议类型</param>
        /// <param name="mouthNum">格口号（必须带模块号。例如：0-00-A01）</param>
        public static void Send(ProtocolEnum protocol, string mouthNum)
        {
            // A null number becomes an empty string here, so both senders and the log receive the
            // same trimmed, non-null value.
            mouthNum = mouthNum?.Trim() ?? "";
            switch (protocol)
            {
                case ProtocolEnum.OriginalMouthNum:
                    //原始指令：直接发送格口号（格口号格式：0-00-A01）
                    OriginalMouthService.Send(mouthNum);
                    break;
                case ProtocolEnum.PLC:
                    //PLC指令：直接发送格口号（格口号格式：0-00-A01）
                    PLCInstructService.Send(mouthNum);
                    break;
                // SerialPort, None and any unlisted protocol send nothing and only log the trimmed
                // chute number.
                case ProtocolEnum.SerialPort:
                case ProtocolEnum.None:
                default:
                    XLogHelper.LogInfo("无动作：mouthNum=" + mouthNum);
                    break;
            }
        }
    }
}
