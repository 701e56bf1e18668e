/*
 * Sends a sorting-port code to the PLC and throws unless the reply is "ok", with a re-scan message
 * when it is "timeout".
 */
using System;
using DRARELOR.Scan.Utilities;

namespace DRARELOR.Scan.ClientData.SplitFlow.Services
{
    /// <summary>
    /// PLC指令
    /// </summary>
    public class PLCInstructService
    {
        /// <summary>
        /// 发送分拣口编码
        /// </summary>
        /// <param name="mouthNum"></param>
        public static void Send(string mouthNum)
        {
            var resp = PLCScoket.SendMouthNum(mouthNum);
            XLogHelper.LogInfo("发送PLC指令结果：" + resp + "，格口：" + mouthNum);
            // Checked before the "ok" test so a timeout gets the re-scan message rather than the
            // generic one.
            if (StringHelper.EqualIgnoreCase(resp, "timeout"))
                throw new Exception("发送PLC失败，设备无响应,请删除已录入单号,重新扫描，格口："+ mouthNum + "!");
            if (!StringHelper.EqualIgnoreCase(resp, "ok"))
                throw new Exception("发送PLC失败, " + resp + "，格口：" + mouthNum + "!");
        }
    }
}
