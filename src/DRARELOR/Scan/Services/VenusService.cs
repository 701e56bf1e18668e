/*
 * Fetches the sorting schema for a site over HTTP GET and returns its entries in an
 * ApiResponseModel. The static constructor builds one shared client, with the application-wide
 * timeout and a base address taken from DomainGetSchema when it is set. Before each request the
 * client's default headers are cleared and a fresh "sign" value from GetSign is attached, so
 * header state on the shared client is rewritten on every call. GetSign RSA-encrypts the current
 * millisecond with the embedded public key. Transport and HTTP-status failures are reported as
 * ClientRequest, and empty or failed replies as Interface.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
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
    /// 微服务VENUS
    /// </summary>
    public static class VenusService
    {
        /// <summary>
        /// RSAKeyValue XML in the form FromXmlString reads; it holds only a modulus and an
        /// exponent, so it can encrypt but not decrypt.
        /// </summary>
        private readonly static string PublicKey = "<RSAKeyValue><Modulus>4qXqsggSykH/zsd6J5hMd/DOiyDKvYCE/SM5TiqfY/OcBbitbbzWtlmElYBst/oyiKMlB6hQ4NQN4/vZOsslarHDGkuZBS1yLIHuzTlUu3TRAvQIvomnPllGQk6IhdWcabkAdaAFBHFy/Iitpj8YNQpI4CPg7P/BbsVRc3sJT4k=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

        static string _baseURL;
        static HttpClientHelp _httpClient = null;

        static VenusService()
        {
            _baseURL = "https://venus-service.example/";
            _httpClient = new HttpClientHelp();
            var cfg = SplitFlowCfgModel.Current;
            if (cfg != null && !string.IsNullOrEmpty(cfg.DomainGetSchema))
                _baseURL = cfg.DomainGetSchema;
            _httpClient.HttpClient.BaseAddress = new Uri(_baseURL);
            _httpClient.HttpClient.Timeout = TimeSpan.FromMilliseconds(APPRunInfo.HttpTimeout);
        }

        /// <summary>
        /// 读取分拣方案
        /// </summary>
        /// <param name="siteCode"></param>
        /// <returns></returns>
        public static ApiResponseModel<List<MouthResult>> GetSortingSchema(string siteCode)
        {
            string action = $"/venus/getSortLineByCode?siteCode={siteCode}";
            XLogHelper.LogDebug($"{_httpClient?.HttpClient?.BaseAddress} {action}");
            string resJson = "";//响应结果Res
            var res = new ApiResponseModel<List<MouthResult>>();
            try
            {

                // GetForCost throws on a non-success status, so an HTTP error lands in the first
                // catch as ClientRequest rather than being parsed.
                resJson = GetForCost(action);
                XLogHelper.LogDebug(resJson);
            }
            catch (Exception ex)
            {
                res.Status = false;
                res.ApiErrEnum = ApiErrEnum.ClientRequest;
                res.Msg = $"获取分拣方案失败，" + ex.GetInnerException()?.Message;

                return res;
            }
            try
            {
                if (resJson.IsNullOrEmpty())
                {
                    throw new Exception($"获取分拣方案接口未响应数据！");
                }

                var resultModel = resJson.DeserializeObject<ResultSortingMouthResponse>();
                if (resultModel == null || !resultModel.status.EqualIgnoreCase("true"))//兼容大小写
                {
                    throw new Exception($"获取分拣方案接口响应失败 {resultModel?.message}");
                }

                res.Status = true;
                // A null result on a successful reply becomes an empty list, so Data is never null
                // whenever Status is true.
                res.Data = resultModel.result ?? new List<MouthResult>();
                return res;
            }
            catch (Exception ex)
            {
                XLogHelper.LogInfo($"获取分拣线：{siteCode} 出错：{ex.Message}");
                XLogHelper.LogError(ex);
                res.Status = false;
                res.ApiErrEnum = ApiErrEnum.Interface;
                res.Msg = ex.GetInnerException()?.Message;
            }
            return res;
        }


        private static string GetForCost(string urlRes)
        {
            string sign = GetSign();
            var client = _httpClient.HttpClient;
            var headers = client.DefaultRequestHeaders;
            // Default headers apply to every request on the shared client; clearing them first
            // removes the previous sign, so exactly one sign header is sent.
            headers.Clear();
            headers.Add("sign", sign);
            var response = Task.Run(async () => await
            HttpClientExt.GetForCostAsync(client, urlRes)).Result;
            // Raises HttpRequestException for any non-2xx status, for example 500, before the body
            // is read.
            response.EnsureSuccessStatusCode();
            var resJson = Task.Run(async () => await
                response.Content.ReadAsStringAsync()).Result;
            return resJson;
        }
        private static string PostForCost(string urlRes, string content, string mediaType = "application/json")
        {
            var client = _httpClient.HttpClient;
            var headers = client.DefaultRequestHeaders;
            headers.Clear();
            string sign = GetSign();
            var c = new StringContent(content);
            // StringContent starts as text/plain with a UTF-8 charset; only the media type is
            // replaced, so the charset stays.
            c.Headers.ContentType.MediaType = mediaType;
            // Here the sign travels on the content headers rather than the client defaults, while
            // the Clear above still drops any sign left by an earlier GET.
            c.Headers.Add("sign", sign);
            var response = Task.Run(async () => await
            HttpClientExt.PostForCostAsync(client, urlRes, c)).Result;
            response.EnsureSuccessStatusCode();
            var resJson = Task.Run(async () => await
                response.Content.ReadAsStringAsync()).Result;
            return resJson;
        }

        /// <summary>
        /// 生成请求签名串
        /// </summary>
        /// <returns></returns>
        private static string GetSign()
        {
            using (var p = new RSACryptoServiceProvider())
            {
                p.FromXmlString(PublicKey);
                // Millisecond is just the 0–999 component of local time, not a full timestamp; at
                // 12:00:05.042 the content is "42".
                var content = $"{System.DateTime.Now.Millisecond}";
                // Passing false selects PKCS#1 v1.5 padding, which is randomized, so the same
                // content gives a different ciphertext on each call.
                var signature = p.Encrypt(content.GetBytes(), false);
                return Convert.ToBase64String(signature);
            }
        }


    }
}
