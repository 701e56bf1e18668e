/*
 * Starts a named pipeline by posting a signed form body to a remote service, and wraps the outcome
 * in an ApiResponseModel. The static constructor runs once before first use and builds one shared
 * HTTP client, with the application-wide timeout and a base address taken from DomainOpenPipeline
 * when it is set. StartPipeline serializes the pipeline name with a Unix-millisecond timestamp,
 * signs that JSON with an MD5 digest, posts it synchronously and then parses the reply. Transport
 * failures and bad replies are reported with different ApiErrEnum values.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using DRARELOR.Scan.ClientData.SplitFlow.Commons;
using DRARELOR.Scan.ClientData.SplitFlow.Models;
using DRARELOR.Scan.Model;
using DRARELOR.Scan.Utilities;
using SplitFlowApp.Commons;
using SplitFlowApp.Commons.Ext;
using SplitFlowApp.Models.Api;

namespace DRARELOR.Scan.Services
{
    /// <summary>
    /// 流水线业务
    /// </summary>
    public class StartPipelineService
    {
        private static string _baseURL;

        /// <summary>
        /// Appended to the serialized data before hashing in StartPipeline, so changing it changes
        /// every data_digest that is sent.
        /// </summary>
        private static string _secretKey = "PIPELINE_SECRET_KEY_PLACEHOLDER";

        static HttpClientHelp _httpClient = null;

        static StartPipelineService()
        {
            _baseURL = "https://pipeline-service.example/";
            _httpClient = new HttpClientHelp();

            var cfg = SplitFlowCfgModel.Current;
            if (cfg != null && !string.IsNullOrEmpty(cfg.DomainOpenPipeline))
            {
                _baseURL = cfg.DomainOpenPipeline;
            }
            _httpClient.HttpClient.BaseAddress = new Uri(_baseURL);
            _httpClient.HttpClient.Timeout = TimeSpan.FromMilliseconds(APPRunInfo.HttpTimeout);
        }
        /// <summary>
        /// 开启流水线
        /// </summary>
        /// <param name="pipeline">流水线名, 如xp34605</param>
        /// <returns></returns>
        public static ApiResponseModel<string> StartPipeline(string pipeline)
        {

            var action = "/branchweb/sortservice";
            string resJson = "";//响应结果Res
            var res = new ApiResponseModel<string>();
            try
            {
                // Time elapsed since the Unix epoch in UTC; 1.5 seconds after the epoch gives 1500
                // milliseconds, which is sent as "1500".
                var ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
                var item = new PipelineStatusItem()
                {
                    pipeline = pipeline,
                };
                item.switchTime = Convert.ToInt64(ts.TotalMilliseconds).ToString();
                string data = JsonNetHelper.SerializeObject(item);
                // The digest covers exactly the JSON string placed in the data field, so that
                // string must go into the body unchanged after signing.
                var sign = SecretAlgorithm.Md5Encrypt(data + _secretKey);
                var body = $"data_digest={sign}&msg_type=WCS_PIPELINE_STATUS&company_id=drarelor&data={data}";
                XLogHelper.LogDebug($"{_httpClient?.HttpClient?.BaseAddress} {action} {body}");
                // Task.Run with .Result blocks the caller until the post finishes, and errors then
                // arrive wrapped in AggregateException, so the catch reads the message through
                // GetInnerException.
                resJson = Task.Run(async () => await
                HQAutomaticHttpClient.PostAsync(_httpClient.HttpClient, action, body, "application/x-www-form-urlencoded")).Result;
                XLogHelper.LogDebug(resJson);
            }
            catch (Exception ex)
            {
                // No reply was obtained, so the method reports ClientRequest and returns at once
                // without parsing anything.
                res.Status = false;
                res.ApiErrEnum = ApiErrEnum.ClientRequest;
                res.Msg = $"开启流水线接口失败" + ex.GetInnerException()?.Message;
                return res;
            }

            try
            {
                // An empty reply, or a status other than "true" in any letter case, is raised as
                // an exception so that every reply failure goes through one catch and is reported
                // as Interface.
                if (resJson.IsNullOrEmpty())
                {
                    throw new Exception($"开启流水线接口未响应数据！");
                }

                var resultModel = resJson.DeserializeObject<ResultsPipelineStatusResponse>();
                if (resultModel == null || !resultModel.status.EqualIgnoreCase("true"))//兼容大小写
                {
                    throw new Exception($"开启流水线接口响应失败 {resultModel?.message}");
                }

                res.Status = true;
                // Result is passed through as received and may be null even when Status is true.
                res.Data = resultModel.result;
                return res;
            }
            catch (Exception ex)
            {
                XLogHelper.LogInfo($"开启流水线：{pipeline} 出错：{ex.Message}");
                XLogHelper.LogError(ex);
                res.Status = false;
                res.ApiErrEnum = ApiErrEnum.Interface;
                res.Msg = ex.GetInnerException()?.Message;
            }
            // Only the second catch reaches this line; every other path has already returned.
            return res;
        }


    }
}
