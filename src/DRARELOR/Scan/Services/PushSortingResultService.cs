/*
 * Reports to the remote sort service which port a parcel was actually sorted into. The static
 * constructor sets the shared HttpClient's base address, from DomainPushSortResult in
 * configuration when present, and its timeout, once per process. PushSortingResult builds the
 * result record, signs its JSON with an MD5 digest over the JSON plus a shared key, and posts it
 * as a form body, blocking until the reply arrives. Errors are returned in the model rather than
 * thrown, as ClientRequest when the post fails and Interface when the reply is missing or
 * unsuccessful.
 */
using System;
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
    /// 推送分拣结果
    /// </summary>
    public class PushSortingResultService
    {
        /// <summary>
        /// Fallback base address, replaced by the configured DomainPushSortResult when that is
        /// non-empty.
        /// </summary>
        private static string url = "https://sort-api.example/";
        /// <summary>
        /// Concatenated after the JSON before hashing; it is never sent itself, only its effect on
        /// data_digest.
        /// </summary>
        private static string secretKey = "YOUR_SECRET_KEY";
        private static HttpClientHelp httpClientHelp = new HttpClientHelp();

        /// <summary>
        /// Runs before first use; an invalid configured address makes the Uri constructor throw,
        /// after which every access to the type raises TypeInitializationException.
        /// </summary>
        static PushSortingResultService()
        {
            SplitFlowCfgModel splitFlowCfgModel = SplitFlowCfgModel.Current;
            if (string.IsNullOrEmpty(splitFlowCfgModel?.DomainPushSortResult))
            {
                httpClientHelp.HttpClient.BaseAddress = new Uri(url);
            }
            else
            {
                url = splitFlowCfgModel.DomainPushSortResult;
                httpClientHelp.HttpClient.BaseAddress = new Uri(url);
            }
         
            //为HttpClient实例设置默认超时时间
            httpClientHelp.HttpClient.Timeout = TimeSpan.FromMilliseconds(APPRunInfo.HttpTimeout);

        }

        /// <summary>
        /// 推送格口结果
        /// </summary>
        /// <param name="para"></param>
        /// <returns></returns>
        public static ApiResponseModel<string> PushSortingResult(AutoSortPushParamModel para)
        {
            var action = "/branchweb/sortservice";
            string result = "";
            ApiResponseModel<string> model = new ApiResponseModel<string>();

            try
            {
                // sortTime is local machine time in 24-hour form with second precision, not UTC.
                ResultsPushDataItem sortingData = new ResultsPushDataItem()
                {
                    billCode = para.BillCode,
                    pipeline = para.SortLine,
                    sortPortCode = para.MouthNum,
                    sortTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                };
                //WCS 如果mouthNum=0时，需要判断此快件是否可以正常落袋。
                //mouthNum = 0 & sortSource = 3 代表落格口
                if (para.MouthNum == "0")
                {
                    // Only the exact string "0" selects source "3"; values such as "00" or " 0"
                    // fall through to the else branch.
                    sortingData.sortSource = "3";
                }
                else
                {
                    // Any other port value, including null or empty, is sent with source "0".
                    sortingData.sortSource = "0";
                }

                string json = JsonNetHelper.SerializeObject(sortingData);

                // Signs the same JSON string that goes into the body, so the receiver can hash the
                // received data with the shared key and compare the result.
                string sign = SecretAlgorithm.Md5Encrypt(json + secretKey);

                // msg_type marks this as a sorting result, since the action path alone does not
                // identify the message.
                string data = "data_digest=" + sign + "&msg_type=WCS_SORTING_RESULT&company_id=drarelor&data=" + json;

                XLogHelper.LogDebug($"{httpClientHelp?.HttpClient?.BaseAddress} {action} {data}");

                // Waits synchronously; a timeout or network fault throws here and is caught as a
                // ClientRequest error.
                result = Task.Run(async () =>
                       await HQAutomaticHttpClient.PostAsync(httpClientHelp.HttpClient, action, data, "application/x-www-form-urlencoded")
                   ).Result;

                XLogHelper.LogDebug(result);
            }
            catch (Exception ex)
            {
                model.Status = false;
                model.ApiErrEnum = ApiErrEnum.ClientRequest;
                model.Msg = "推送分拣信息失败," + CommonHelper.GetInnerException(ex)?.Message;
                return model;
            }

            try
            {
                if (StringHelper.IsNullOrEmpty(result))
                {
                    throw new Exception("接口未响应数据！");
                }
                var resultModel = JsonNetHelper.DeserializeObject<PushSortingResponse>(result);
                // No payload is checked here: a parsed body whose status is "true" in any letter
                // case is enough.
                if (resultModel == null || !StringHelper.EqualIgnoreCase(resultModel.status, "true"))
                {
                    throw new Exception($"接口响应失败," + resultModel?.message);
                }

                // Data is set to an empty string because a successful push carries nothing back to
                // the caller.
                model.Status = true;
                model.Data = "";
                return model;
            }
            catch (Exception ex)
            {
                // Logs the bill code, line and port with the message before the full exception.
                XLogHelper.LogInfo("推送分拣信息：" + para?.BillCode + " " + para?.SortLine + " " + para?.MouthNum + " 出错：" + ex.Message);
                XLogHelper.LogError(ex);
                model.Status = false;
                model.ApiErrEnum = ApiErrEnum.Interface;
                model.Msg = "推送分拣信息失败," + CommonHelper.GetInnerException(ex)?.Message;
            }

            return model;
        }
    }
}
