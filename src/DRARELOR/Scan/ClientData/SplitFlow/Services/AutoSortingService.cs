/*
 * Picks the outlet for one scanned parcel and sends it to the sorter. RunSorting gets outlet
 * numbers from GetMouthNumService and keeps the first, then checks that outlet with
 * MouthNumService and reports it through PushSortingResultService. It rejects the outlet if the
 * sorting solutions mark it as an error outlet, and otherwise sends it through InstructService
 * with the given protocol. A failed step returns at once with Status false, a message and a
 * SortingCommonEnum category, so no later step runs. Any exception is reported as ClientRequest.
 */
using SplitFlowApp.Models;
using SplitFlowApp.Models.Api;
using SplitFlowApp.Services.Instruct;
using SplitFlowApp.Services;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using XLog = System.XLogHelper;
using DRARELOR.Scan.ClientData.SplitFlow.Models.Enums;
using DRARELOR.Scan.ClientData.SplitFlow.Commons;
using DRARELOR.Scan.Services;
using DRARELOR.Scan.Model;

namespace DRARELOR.Scan.ClientData.SplitFlow.Services
{
    public class AutoSortingService
    {
        /// <summary>
        /// 根据自动分拣逻辑处理订单
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static RunSortResultModel RunSorting(AutoSortParamModel para, ProtocolEnum protocol)
        {
            // Status is set true only after the PLC command is sent, and each earlier exit sets it
            // false itself.
            var result = new RunSortResultModel();
            var mouthNum = "";

            try
            {
                // 获取格口号
                var getMouthNumData = GetMouthNumService.GetMouthNum(para);
                if (getMouthNumData.Status)
                {
                    XLog.LogInfo("取格口成功：" + para.BillCode + " " + getMouthNumData.Data?.Join(","));
                    // Only the first returned outlet is used. If Data is null or empty, First
                    // throws and the catch reports ClientRequest, while the log line above uses ?.
                    // and does not throw on null.
                    mouthNum = getMouthNumData.Data.First();
                    result.MouthNum = mouthNum;
                }
                else
                {
                    result.Status = false;
                    result.Msg = $"取格口失败, {getMouthNumData.Msg}";
                    // CommonHelper turns the lookup's ApiErrEnum into the sorting category
                    // returned to the caller.
                    result.SortingCommonEnum = CommonHelper.GetSortingCommonEnum(getMouthNumData.ApiErrEnum);
                    return result;
                }

                // An outlet that fails this local check is given the ClientRequest category, not a
                // category mapped from an API error.
                if (!MouthNumService.CheckSlogan(mouthNum))
                {
                    string msg = $"格口校验失败，格口号不小于1，当前：[{mouthNum}]";
                    result.Status = false;
                    result.Msg = msg;
                    result.SortingCommonEnum = SortingCommonEnum.ClientRequest;
                    return result;
                }

                var pushPara = new AutoSortPushParamModel();
                pushPara.BillCode = para.BillCode;
                pushPara.SortLine = para.SortLine;
                pushPara.MouthNum = mouthNum;
                // The push comes before the error-outlet check below, so a parcel later rejected
                // as ErrMouth has already had this outlet reported.
                var pushSortingResult = PushSortingResultService.PushSortingResult(pushPara);
                if (pushSortingResult.Status)
                {
                    XLog.LogInfo("分拣结果推送成功：" + para.BillCode + " " + pushPara.SortLine + " " + pushPara.MouthNum);
                }
                else
                {
                    result.Status = false;
                    result.Msg = pushSortingResult.Msg;
                    result.SortingCommonEnum = CommonHelper.GetSortingCommonEnum(pushSortingResult.ApiErrEnum);
                    return result;
                }

                // 格口校验
                var sortingSettingResult = SplitFlowApp.Services.DRARELORScanService.GetSortingSolution();
                // With no sorting solutions returned, the error-outlet check is skipped and the
                // outlet goes straight to the PLC.
                if (sortingSettingResult.Any())
                {
                    var checkMouthRes = MouthNumService.CheckErrMouth(sortingSettingResult, mouthNum);
                    // Item1 true marks an error outlet, and Item2 supplies the outlet name used in
                    // the message.
                    if (checkMouthRes.Item1)
                    {
                        XLog.LogInfo($"异常格口：{para.BillCode} {para.SortLine} 格口：{mouthNum} 分拣方案个数：{sortingSettingResult.Count}");
                        result.Status = false;
                        result.SortingCommonEnum = SortingCommonEnum.ErrMouth;
                        result.Msg = $"异常格口，格口名：{checkMouthRes.Item2}";
                        return result;
                    }
                }

                // 发送格口给PLC
                XLog.LogInfo($"发送PLC指令：{para.BillCode} {protocol} {mouthNum}");
                InstructService.Send(protocol, mouthNum);
                result.Status = true;
                XLog.LogInfo("OK：" + para.BillCode + " " + mouthNum);
            }
            catch (Exception ex)
            {
                XLog.LogError(ex);
                result.Status = false;
                result.Msg = ex.Message;
                result.SortingCommonEnum = SortingCommonEnum.ClientRequest;
            }

            return result;
        }
    }
}
