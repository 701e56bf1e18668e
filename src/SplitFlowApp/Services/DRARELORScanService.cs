/*
 * Switches the active sorting line by first starting it and then fetching its sorting settings,
 * and caches the returned solutions in a static list that GetSortingSolution hands back.
 * ChangePipeline has to succeed before that list holds any entries. Any exception in either step,
 * including a false Status, resets the list to empty and is rethrown, so readers never see
 * solutions left over from an earlier line.
 */
using Newtonsoft.Json;
using SplitFlowApp.Models.Api;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using DRARELOR.Scan.Model;
using DRARELOR.Scan.Services;

namespace SplitFlowApp.Services
{
    /// <summary>
    /// Scan服务
    /// </summary>
    public class DRARELORScanService
    {
        /// <summary>
        /// 获取分拣方案
        /// </summary>
        static IList<SortingSettingResult> _sortingSolution = new List<SortingSettingResult>();

        /// <summary>
        /// 【请求开启分拣线接口】
        /// </summary>
        /// <param name="pipeline"></param>
        /// <exception cref="Exception"></exception>
        public static void ChangePipeline(string pipeline)
        {
            XLogHelper.LogInfo("切换分拣线：" + pipeline);
            try
            {
                ApiResponseModel<string> result = StartPipelineService.StartPipeline(pipeline);
                if (!result.Status) throw new Exception(result?.Msg);
                XLogHelper.LogInfo("分拣线开启成功！" + pipeline);

                var sortingSetting = SortingSettingService.GetSortingSetting(pipeline);
                if (!sortingSetting.Status) throw new Exception(sortingSetting.Msg);
                // A true Status with null Data is stored as an empty list, so the count log and
                // callers never get null.
                _sortingSolution = sortingSetting.Data ?? new List<SortingSettingResult>();
                XLogHelper.LogInfo(string.Format("获取分拣方案接口（{0}） result返回个数：{1}", pipeline, _sortingSolution.Count));
            }
            catch
            {
                _sortingSolution = new List<SortingSettingResult>();
                throw;
            }
        }

        public static IList<SortingSettingResult> GetSortingSolution()
        {
            return _sortingSolution;
        }
    }
}
