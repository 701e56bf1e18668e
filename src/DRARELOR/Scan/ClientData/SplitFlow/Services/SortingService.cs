/*
 * Supplies the dropdown options for sorting setup and drives the sorting flow against a PLC.
 * OpenSplitFlow reads the current SplitFlowCfgModel, lets updateSchema start a pipeline when the
 * mouth source code is "20", then connects to the PLC. RunSorting runs once per parcel:
 * getMouthNum asks GetMouthNumService for a port and takes the first one, CheckSlogan validates
 * it, and PLCInstructService sends it. Failures are rethrown as a new Exception whose message adds
 * a Chinese failure label in front of the inner message, and the original stays as InnerException.
 */
using NewLife.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using DRARELOR.Scan.ClientData.SplitFlow.Commons;
using DRARELOR.Scan.ClientData.SplitFlow.Models;
using DRARELOR.Scan.ClientData.SplitFlow.Models.Enums;
using DRARELOR.Scan.Services;

namespace DRARELOR.Scan.ClientData.SplitFlow.Services
{
    /// <summary>
    /// 分拣服务
    /// </summary>
    public class SortingService
    {
        #region 分拣方式

        /// <summary>
        /// 获取通讯协议源数据
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IList<ComboboxModel> GetProtocolData()
        {
            IList<ComboboxModel> list = new List<ComboboxModel>();

            // Codes "10" and "20" pair with ProtocolEnum.PLC and SerialPort, and the display names
            // come from each enum member's description.
            ComboboxModel item10 = new ComboboxModel { Code = 10.ToString(), Name = EnumHelper.GetDescription(ProtocolEnum.PLC) };
            list.Add(item10);
            ComboboxModel item20 = new ComboboxModel { Code = 20.ToString(), Name = EnumHelper.GetDescription(ProtocolEnum.SerialPort) };
            list.Add(item20);

            return list;
        }

        #region 分拣口来源

        /// <summary>
        /// 获取分拣口来源源数据
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IList<ComboboxModel> GetMouthSourceData()
        {
            IList<ComboboxModel> list = new List<ComboboxModel>();

            ComboboxModel item10 = new ComboboxModel { Code = 10.ToString(), Name = EnumHelper.GetDescription(MouthSourceEnum.BaoCengHao) };
            list.Add(item10);
            // Code "20" is the value updateSchema compares cfg.MouthSource against, so only this
            // option enables starting a pipeline.
            ComboboxModel item20 = new ComboboxModel { Code = 20.ToString(), Name = EnumHelper.GetDescription(MouthSourceEnum.FenJianXian) };
            list.Add(item20);

            return list;
        }

        /// <summary>
        /// 获取始发分拣方案数据
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IList<ComboboxModel> GetSortSchemaData(string siteCode)
        {
            try
            {
                var listSource = new List<ComboboxModel>();

                //始发分拣中心编码为空时，返回空数据
                if (siteCode.IsNullOrEmpty())
                {
                    // An empty list is returned rather than null, so callers can bind the result
                    // directly.
                    return listSource;
                }

                //查询始发分拣中心所属的所有分拣方案
                var sortingSchema = VenusService.GetSortingSchema(siteCode);
                if (!sortingSchema.Any())
                {
                    return listSource;
                }

                foreach (var it in sortingSchema)
                {
                    // Code and Name both hold lineCode, so the selected value equals the displayed
                    // text.
                    ComboboxModel item = new ComboboxModel
                    {
                        Code = it.lineCode,
                        Name = it.lineCode
                    };

                    listSource.Add(item);
                }

                //根据编码排序
                listSource = listSource.OrderBy(p => p.Name).ToList();

                // The list was ordered by Name, which equals lineCode, using default string
                // ordering.
                return listSource;
            }
            catch (Exception ex)
            {
                // Any failure, including one from VenusService, surfaces with the label prefix and
                // the inner message appended.
                throw new Exception($"获取始发分拣方案数据失败！{ex.Message}", ex);
            }
        }

        #endregion

        #endregion

        #region 打开分拣流程

        /// <summary>
        /// 打开分拣流程
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OpenSplitFlow()
        {
            //分拣配置
            var cfg = SplitFlowCfgModel.Current;
            // With no configuration the method returns quietly, so no schema is started, no PLC
            // connection is made and nothing is logged.
            if (cfg == null) { return; }

            //更新分拣方案
            updateSchema(cfg);

            //连接PLC服务器协议
            SplitFlowService.ConnectPLC(cfg);

            // This log is reached only if updateSchema and ConnectPLC both return without
            // throwing, because an exception from updateSchema stops the flow before the PLC
            // connect.
            XLogHelper.LogInfo($"已为你打开PLC服务器[{cfg.IP}:{cfg.Port}]的连接 ......");
        }

        #endregion

        #region 运行分拣流程

        /// <summary>
        /// 运行分拣流程
        /// </summary>
        /// <param name="bill"></param>
        /// <param name="pipeline"></param>
        /// <param name="weightKG"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Tuple<string, string> RunSorting(string scanUserCode, string bill, string pipeline, double weightKG)
        {
            //获取分拣口
            string mouthNum = getMouthNum(scanUserCode, bill, pipeline, weightKG);
            // The port is logged before validation, so an invalid code still appears in the log
            // before the exception is thrown.
            XLogHelper.LogInfo($"获取分拣口入参【{scanUserCode}, {bill}, {pipeline}, {weightKG}】获取到的分拣口【{mouthNum}】");

            //分拣口号合法性校验
            if (!mouthNum.CheckSlogan()) { throw new Exception($"不合法的分拣口编码[{mouthNum}]，请检查配置！"); }

            XLogHelper.LogInfo($"发送指令前获取到的分拣口【{mouthNum}】");

            //发送分拣口到PLC
            string errInfo = PLCInstructService.SendInstruct(mouthNum);

            // A PLC error is reported as text, not thrown, so the caller must check the second
            // tuple item.
            XLogHelper.LogInfo($"运单号【{bill}】获取到的分拣口【{mouthNum}】发送指令后获取到的PLC返回异常【{errInfo}】");

            // Item1 is the port code sent to the PLC, and Item2 is the error text returned by
            // SendInstruct.
            return Tuple.Create(mouthNum, errInfo);
        }

        #endregion

        #region 私有方法

        /// <summary>
        /// 更新分拣方案
        /// </summary>
        /// <param name="cfg"></param>
        /// <param name="pipeline"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void updateSchema(SplitFlowCfgModel cfg, string pipeline = "")
        {
            try
            {
                // OpenSplitFlow never passes pipeline, so that caller always falls back to
                // cfg.Schema.
                if (pipeline.IsNullOrEmpty()) { pipeline = cfg.Schema; }

                // For example, a MouthSource of "20" gives true, while "10" gives false and no
                // pipeline is started.
                bool isFenJianXian = cfg.MouthSource.EqualIgnoreCase(20.ToString());

                //沒有获取到分拣方案
                if (pipeline.IsNullOrEmpty())
                {
                    // A missing schema is an error only for the sorting-line source. Other sources
                    // just return.
                    if (isFenJianXian) { throw new Exception($"分拣口来源是分件线情况下，必须传入分拣方案值才可以开启分拣流程"); }

                    return;
                }

                //分拣口来源是分件线时才去启动分拣方案
                if (isFenJianXian)
                {
                    //启动分拣机器
                    var rspModel = StartPipelineService.StartPipeline(pipeline);
                    // Only status "00000" counts as success. Any other status throws with the
                    // response message, which the catch below wraps.
                    if (!rspModel.status.EqualIgnoreCase("00000")) { throw new Exception(rspModel.message); }
                }
            }
            catch (Exception ex)
            {
                // The method's own exceptions are also caught here, so they reach the caller with
                // this prefix added.
                throw new Exception($"更新分拣方案失败！{ex.Message}", ex);
            }
        }

        /// <summary>
        /// 获取分拣口
        /// </summary>
        /// <param name="scanUserCode"></param>
        /// <param name="bill"></param>
        /// <param name="pipeline"></param>
        /// <param name="weightKG"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string getMouthNum(string scanUserCode, string bill, string pipeline, double weightKG)
        {
            try
            {
                var sortinResult = GetMouthNumService.GetMouthNum(scanUserCode, bill, pipeline, weightKG);

                // A null or empty port array is rejected, so indexing element zero below cannot go
                // out of range.
                if (sortinResult.sortPortCode == null || !sortinResult.sortPortCode.Any())
                {
                    throw new Exception($"获取分拣口失败！请检查入参-操作人code【{scanUserCode}】-运单号【{bill}】-分拣方案【{pipeline}】-重量【{weightKG}】");
                }

                // Only the first port is used. If the service returns ["A12","A13"], the result is
                // "A12".
                string mouthNum = sortinResult.sortPortCode[0];

                XLogHelper.LogInfo($"获取分拣口成功了入参-操作人code【{scanUserCode}】-运单号【{bill}】-分拣方案【{pipeline}】-重量【{weightKG}】获取到的分拣口【{mouthNum}】");

                return mouthNum;
            }
            catch (Exception ex)
            {
                // The exception thrown above is wrapped again, so its message carries the failure
                // label twice.
                throw new Exception($"获取分拣口失败！{ex.Message}", ex);
            }
        }
        #endregion
    }
}
