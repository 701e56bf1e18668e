/*
 * Asks a remote sort service which sort port codes a parcel should go to, given its bill code,
 * weight, scanning user and sort line. A static constructor runs once to set the shared
 * HttpClient's base address, from configuration when one is given, and its timeout. GetMouthNum
 * then serializes the request, signs it with an MD5 digest of the JSON plus a shared key, and
 * posts it as a form body, waiting synchronously for the reply. Failures are never thrown to the
 * caller; they come back in the response model, marked as request or interface errors depending on
 * which stage failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    /// 获取格口
    /// </summary>
    public class GetMouthNumService
    {
        /// <summary>
        /// Default base address, used only when the configuration gives no DomainGetMouthNum; the
        /// static constructor overwrites it otherwise.
        /// </summary>
        private static string url = "https://sort-api.example/";
        /// <summary>
        /// Appended to the JSON before hashing, so the receiver must hold the same key to recompute
        /// data_digest.
        /// </summary>
        private static string secretKey = "YOUR_SECRET_KEY";
        /// <summary>
        /// 获取格口
        /// </summary>
        private static HttpClientHelp httpClientHelp = new HttpClientHelp();

        /// <summary>
        /// Runs once, before the first call to GetMouthNum; if the chosen address is not a valid
        /// absolute URI, the Uri constructor throws and every later access to the type raises
        /// TypeInitializationException.
        /// </summary>
        static GetMouthNumService()
        {
            SplitFlowCfgModel splitFlowCfgModel = SplitFlowCfgModel.Current;
            if (string.IsNullOrEmpty(splitFlowCfgModel?.DomainGetMouthNum))
            {
                httpClientHelp.HttpClient.BaseAddress = new Uri(url);
            }
            else
            {
                url = splitFlowCfgModel.DomainGetMouthNum;
                httpClientHelp.HttpClient.BaseAddress = new Uri(url);
            }

            //为HttpClient实例设置默认超时时间
            httpClientHelp.HttpClient.Timeout = TimeSpan.FromMilliseconds(APPRunInfo.HttpTimeout);

        }

        /// <summary>
        /// 获取格口号
        /// </summary>
        /// <param name="sortModel"></param>
        /// <returns></returns>
        public static ApiResponseModel<List<string>> GetMouthNum(AutoSortParamModel sortModel)
        {
            var action = "/branchweb/sortservice";
            string result = "";
            ApiResponseModel<List<string>> model = new ApiResponseModel<List<string>>();

            try
            {
                //请求时间采用滞后5秒的UTC时间（从1970年1月1日开始计算）的毫秒数
                TimeSpan ts5 = DateTime.UtcNow.AddSeconds(-5) - new DateTime(1970, 1, 1, 0, 0, 0, 0);
                // Convert.ToInt64 rounds the fractional milliseconds to the nearest whole number
                // rather than truncating, so a lagged value of 95000.6 ms is sent as "95000" only
                // if the fraction is below .5, otherwise as "95001".
                SortingDataItem sortingData = new SortingDataItem()
                {
                    billCode = sortModel.BillCode,
                    weight = Utility.ToDouble(sortModel.WeightKG, 0),
                    scanMan = sortModel.UserCode,
                    piPeline = sortModel.SortLine,
                    requestTime = Convert.ToInt64(ts5.TotalMilliseconds).ToString()
                };
                string json = JsonNetHelper.SerializeObject(sortingData);

                // The digest covers the exact JSON string that is placed in the body next, so both
                // must come from this single serialization; reformatting the JSON after signing
                // would make the digest disagree with the data.
                string sign = SecretAlgorithm.Md5Encrypt(json + secretKey);

                // msg_type names the operation the endpoint should perform, since the action path
                // alone does not identify it.
                string data = "data_digest=" + sign + "&msg_type=WCS_SORTING_INFO&company_id=drarelor&data=" + json;

                XLogHelper.LogDebug($"{httpClientHelp?.HttpClient?.BaseAddress} {action} {data}");

                // Task.Run with .Result blocks the calling thread until the post finishes or the
                // client timeout elapses; any fault surfaces here as an exception caught just
                // below.
                result = Task.Run(async () =>
                       await HQAutomaticHttpClient.PostAsync(httpClientHelp.HttpClient, action, data, "application/x-www-form-urlencoded")
                   ).Result;

                XLogHelper.LogInfo($"GetMouthNum: {result}");
            }
            catch (Exception ex)
            {
                // Transport failures return at once as ClientRequest, so the response checks below
                // only ever see a completed request.
                model.Status = false;
                model.ApiErrEnum = ApiErrEnum.ClientRequest;
                model.Msg = "取格口失败，" + CommonHelper.GetInnerException(ex)?.Message;
                return model;
            }

            try
            {
                // Each validation failure is thrown and caught by the handler below, which turns
                // it into an Interface error carrying the thrown message.
                if (StringHelper.IsNullOrEmpty(result))
                {
                    throw new Exception("接口未响应数据！");
                }
                var resultModel = JsonNetHelper.DeserializeObject<SortingResponse>(result);
                // Success needs all three: a parsed body, status equal to "true" in any letter
                // case, and a non-null result.
                if (resultModel == null || !StringHelper.EqualIgnoreCase(resultModel.status, "true") || resultModel.result == null)
                {
                    throw new Exception($"接口响应失败 {resultModel?.message}");
                }

                var sortingResult = resultModel.result;

                // An empty port list counts as failure, so a successful model always carries at
                // least one code.
                if (sortingResult.sortPortCode == null || sortingResult.sortPortCode.Any() == false)
                {
                    throw new Exception("接口未返回格口号！");
                }

                model.Status = true;
                model.Data = resultModel.result.sortPortCode;
                return model;
            }
            catch (Exception ex)
            {
                // Logs the parcel's bill code, line and weight with the message before the full
                // exception is logged.
                XLogHelper.LogInfo("取格口：" + sortModel?.BillCode + " " + sortModel?.SortLine + " " + sortModel?.WeightKG + " 出错：" + ex.Message);
                XLogHelper.LogError(ex);
                model.Status = false;
                model.ApiErrEnum = ApiErrEnum.Interface;
                model.Msg = CommonHelper.GetInnerException(ex)?.Message;
            }

            return model;
        }
    }
}
