/*
 * Sends a POST with a string body and returns the response body as text. A non-success status
 * throws before the body is read.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using SplitFlowApp.Commons.Ext;

namespace DRARELOR.Scan.ClientData.SplitFlow.Commons
{
    public static class HQAutomaticHttpClient
    {
        public const string SALT = "<SALT>";

        //不带qs的post请求，需要指定请求头类型
        public async static Task<string> PostAsync(HttpClient client, string action, string reqData, string contentType = "application/x-www-form-urlencoded")
        {
            var content = new StringContent(reqData);
            // Only the media type is replaced, so the charset that StringContent sets by default
            // stays on the Content-Type header.
            content.Headers.ContentType.MediaType = contentType;
            HttpResponseMessage httpResponseMessage = await client.PostForCostAsync(action, content);
            // Throws HttpRequestException for any non-2xx status, so callers never get the text of
            // an error response.
            httpResponseMessage.EnsureSuccessStatusCode();
            string result = await httpResponseMessage.Content.ReadAsStringAsync();
            return result;
        }


    }
}
