/*
 * Fetches the sorting scheme for one sort line from the remote sort service. Before first use, a
 * static constructor sets the HttpClient's timeout and its base address, taking DomainOpenPipeline
 * from configuration when it is set. GetSortingSetting wraps the line code in a request record,
 * signs its JSON with MD5 over the JSON plus a shared key, and posts it as a form body. It then
 * waits for the reply and returns either the scheme entries or a failure in the response model.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DRARELOR.Scan.ClientData.SplitFlow.Commons;
using DRARELOR.Scan.ClientData.SplitFlow.Models;
using DRARELOR.Scan.Model;
using DRARELOR.Scan.Utilities;
using SplitFlowApp.Commons;
using SplitFlowApp.Models;
using SplitFlowApp.Models.Api;
namespace DRARELOR.Scan.Services
{
    /// <summary>
    /// 获取分拣方案
    /// </summary>
    public class SortingSettingService
    {
        /// <summary>
        /// Used only when DomainOpenPipeline is null or empty in the configuration.
        /// </summary>
        private static string url = "https://sort-api.example/";
        /// <summary>
        /// Hashed together with the request JSON to form data_digest, so the receiver needs the
        /// same value.
        /// </summary>
        private static string secretKey = "YOUR_SECRET_KEY";
        private static HttpClientHelp httpClientHelp = new HttpClientHelp();

        /// <summary>
        /// Executes once; a malformed address throws from new Uri, so every later use of the type
        /// raises TypeInitializationException.
        /// </summary>
        static SortingSettingService()
        {
            SplitFlowCfgModel splitFlowCfgModel = SplitFlowCfgModel.Current;
            if (string.IsNullOrEmpty(splitFlowCfgModel?.DomainOpenPipeline))
            {
                httpClientHelp.HttpClient.BaseAddress = new Uri(url);
            }
            else
            {
                url = splitFlowCfgModel.DomainOpenPipeline;
                httpClientHelp.HttpClient.BaseAddress = new Uri(url);
            }

            //为HttpClient实例设置默认超时时间
            httpClientHelp.HttpClient.Timeout = TimeSpan.FromMilliseconds(APPRunInfo.HttpTimeout);

        }

        /// <summary>
        /// 获取分拣方案
        /// </summary>
        /// <param name="pipeline">分拣流水线编码</param>
        /// <returns></returns>
        public static ApiResponseModel<List<SortingSettingResult>> GetSortingSetting(string pipeline)
        {
            var action = "/branchweb/sortservice";
            string result = "";
            ApiResponseModel<List<SortingSettingResult>> model = new ApiResponseModel<List<SortingSettingResult>>();

            try
            {
                // The request carries only the line code that was passed in.
                PipelineStatusItem sortingData = new PipelineStatusItem()
                {
                    pipeline = pipeline
                };

                string json = JsonNetHelper.SerializeObject(sortingData);

                // The digest is computed over the exact serialized string placed in the body
                // below.
                string sign = SecretAlgorithm.Md5Encrypt(json + secretKey);

                // msg_type asks for the sorting setting, since the shared action path alone does
                // not pick the operation.
                string data = "data_digest=" + sign + "&msg_type=WCS_SORTING_SETTING&company_id=drarelor&data=" + json;

                XLogHelper.LogDebug($"{httpClientHelp?.HttpClient?.BaseAddress} {action} {data}");

                // Blocks until the post completes; a failure there returns as ClientRequest
                // without reaching the response checks.
                result = Task.Run(async () =>
                       await HQAutomaticHttpClient.PostAsync(httpClientHelp.HttpClient, action, data, "application/x-www-form-urlencoded")
                   ).Result;

                XLogHelper.LogDebug(result);
            }
            catch (Exception ex)
            {
                model.Status = false;
                model.ApiErrEnum = ApiErrEnum.ClientRequest;
                model.Msg = "获取分拣方案失败，" + CommonHelper.GetInnerException(ex)?.Message;
                return model;
            }

            try
            {
                if (StringHelper.IsNullOrEmpty(result))
                {
                    throw new Exception("获取分拣方案接口未响应数据！");
                }
                var resultModel = JsonNetHelper.DeserializeObject<SortingSettingModel>(result);
                // status must equal "true" ignoring case; the server's message is appended to the
                // error when present.
                if (resultModel == null || !StringHelper.EqualIgnoreCase(resultModel.status, "true"))
                {
                    throw new Exception($"获取分拣方案接口响应失败 {resultModel?.message}");
                }

                // Only a null result fails; an empty list passes and is returned as a successful
                // scheme with no entries.
                if (resultModel.result == null)
                {
                    throw new Exception("获取分拣方案接口返回异常：" + pipeline + "，result返回null！");
                }

                model.Status = true;
                model.Data = resultModel.result ?? new List<SortingSettingResult>();
                return model;
            }
            catch (Exception ex)
            {
                // Logs the line code and message, then the full exception, before reporting an
                // Interface error.
                XLogHelper.LogInfo("获取分拣方案：" + pipeline + " 出错：" + ex.Message);
                XLogHelper.LogError(ex);
                model.Status = false;
                model.ApiErrEnum = ApiErrEnum.Interface;
                model.Msg = CommonHelper.GetInnerException(ex)?.Message;
            }

            return model;
        }
    }
}
