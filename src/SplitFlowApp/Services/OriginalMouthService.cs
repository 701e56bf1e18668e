/*
 * Sends a chute number to the PLC as a framed text command and turns any reply other than ok into
 * an exception carrying the chute number.
 */
using SplitFlowApp.Commons;
using System;

using DRARELOR.Scan.Utilities;

namespace SplitFlowApp.Services
{
    /// <summary>
    /// 新地址库下发PLC
    /// </summary>
    public class OriginalMouthService
    {
        /// <summary>
        /// 发送PLC信号
        /// </summary>
        public static void Send(string mouthNum)
        {
            string slogan = BuildSlogan(mouthNum);
            byte[] data = DefCfg.Encoding.GetBytes(slogan);
            string msg = PLCScoket.SendSlogan(data);
            XLogHelper.LogInfo($"发送PLC指令结果：{msg}，格口：{mouthNum}");

            if (msg.EqualIgnoreCase("ok"))
            {
                return;
            }

            // A timeout message tells the operator to delete the entered bill number and scan
            // again.
            if (msg.EqualIgnoreCase("timeout"))
            {
                throw new Exception($"发送PLC失败，设备无响应,请删除已录入单号,重新扫描，格口：{mouthNum}!");
            }

            throw new Exception($"发送PLC失败, {msg}，格口：{mouthNum}!");
        }

        /// <summary>
        /// 构建指令
        /// </summary>
        /// <param name="mouthNum"></param>
        /// <returns></returns>
        public static string BuildSlogan(string mouthNum)
        {
            // Embedded CRLF pairs are removed so the only line ending is the terminator; e.g. "12"
            // becomes "+12\r\n".
            string temp = mouthNum.Replace("\r\n", "");
            return "+" + temp + "\r\n";
        }
    }
}
