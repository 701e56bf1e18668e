/*
 * Builds option lists for selection controls and opens the PLC connection. The two fixed lists
 * come from enum members, using each member's integer value as text for Code and its description
 * for Name. The sorting schema list is fetched per site through VenusService and ordered by line
 * code, and any failure is rethrown with a prefixed message. ConnectPLC passes the whole
 * configuration to PLCScoket and treats any reply other than "ok" as an error.
 */
using Newtonsoft.Json;
using SplitFlowApp.Models.Api;
using System;
using System.Collections.Generic;
using System.Linq;
using DRARELOR.Scan.ClientData.SplitFlow.Models;
using DRARELOR.Scan.ClientData.SplitFlow.Models.Enums;
using DRARELOR.Scan.Model;
using DRARELOR.Scan.Services;
using DRARELOR.Scan.Utilities;

namespace DRARELOR.Scan.ClientData.SplitFlow.Services
{
    public class SplitFlowService
    {
        /// <summary>
        /// 获取拉取锚点方式数据源
        /// </summary>
        /// <returns></returns>
        public static IList<ComboboxModel> GetMouthSourceData()
        {
            List<ComboboxModel> list = new List<ComboboxModel>();
            // A caller can parse Code back to an int to recover the MouthSourceEnum member.
            list.Add(new ComboboxModel { Code = ((int)MouthSourceEnum.FenJianXian).ToString(), Name = MouthSourceEnum.FenJianXian.GetDescription() });
            return list;
        }

        /// <summary>
        /// 获取通讯方案数据源
        /// </summary>
        /// <returns></returns>
        public static IList<ComboboxModel> GetProtocolData()
        {
            List<ComboboxModel> list = new List<ComboboxModel>();
            list.Add(
                new ComboboxModel
                {
                    Code = ((int)ProtocolEnum.PLC).ToString(),
                    Name = ProtocolEnum.PLC.GetDescription()
                });
            list.Add(
                new ComboboxModel
                {
                    Code = ((int)ProtocolEnum.OriginalMouthNum).ToString(),
                    Name = ProtocolEnum.OriginalMouthNum.GetDescription()
                });
            list.Add(
                new ComboboxModel
                {
                    Code = ((int)ProtocolEnum.SerialPort).ToString(),
                    Name = ProtocolEnum.SerialPort.GetDescription()
                });
            // The list keeps insertion order, so None always comes last.
            list.Add(
                new ComboboxModel
                {
                    Code = ((int)ProtocolEnum.None).ToString(),
                    Name = ProtocolEnum.None.GetDescription()
                });
            return list;
        }

        /// <summary>
        /// 获取分拣方案数据源
        /// </summary>
        /// <returns></returns>
        public static IList<ComboboxModel> GetSortSchemaData(string siteCode)
        {
            try
            {
                List<ComboboxModel> list = new List<ComboboxModel>();
                // A null or empty site code returns an empty list without calling the remote
                // service.
                if (string.IsNullOrEmpty(siteCode))
                {
                    return list;
                }
                ApiResponseModel<List<MouthResult>> obj = VenusService.GetSortingSchema(siteCode);
                // A failed response becomes an exception carrying the server message, which the
                // catch below wraps again.
                if (!obj.Status)
                {
                    throw new Exception(obj.Msg);
                }
                List<MouthResult> data = obj.Data;
                // A non-empty result fills the list; an empty one returns it empty.
                if (!data.Any())
                {
                    return list;
                }
                foreach (MouthResult m in data)
                {
                    // Code and Name both hold the line code, so the stored value and the displayed
                    // text are the same.
                    list.Add(
                        new ComboboxModel
                        {
                            Code = m.lineCode,
                            Name = m.lineCode
                        });
                }
                // Sorts with the default string comparison, e.g. line codes "B2", "A1" come back
                // as "A1", "B2".
                list = list.OrderBy((ComboboxModel m) => m.Name).ToList();
                return list;
            }
            catch (Exception ex)
            {
                // Every failure, including the status check above, is rethrown with the original
                // exception kept as InnerException.
                throw new Exception("获取分拣方案失败，" + ex.Message, ex);
            }
        }

        /// <summary>
        /// 连接一分四PLC
        /// </summary>
        public static void ConnectPLC(SplitFlowCfgModel cfg)
        {
            XLogHelper.LogInfo("准备连接PLC！" + $"{cfg.IP}:{cfg.Port}");
            string res = PLCScoket.Connection(cfg);
            // Any reply that EqualIgnoreCase does not match to "ok" counts as failure, and the
            // reply text goes into the exception message.
            if (!res.EqualIgnoreCase("ok"))
            {
                throw new Exception("连接一分四时，出现异常：" + res);
            }
            XLogHelper.LogInfo($"PLC连接成功：{cfg.IP}:{cfg.Port}");
        }
    }
}
