/*
 * Wraps HttpClient GET and POST calls so that each request is timed and logged. The GET and POST
 * helpers only build a request message and pass it to SendForCostAsync. That method attaches any
 * body, sends the request and checks the status. It tags failures with the address and status
 * code, and writes one timing log line per call.
 */
using System;
using System.Diagnostics;
using System.Net.Http;
using System.Threading.Tasks;
using NewLife.Log;

namespace SplitFlowApp.Commons.Ext;

/// <summary>HttpClient扩展，统一输出请求日志</summary>
public static class HttpClientExt
{
    /// <summary>Get请求并输出日志</summary>
    /// <param name="client">HttpClient实例</param>
    /// <param name="requestUri">请求路径</param>
    /// <returns></returns>
    public static async Task<HttpResponseMessage> GetForCostAsync(this HttpClient client, String requestUri)
    {
        var request = new HttpRequestMessage(HttpMethod.Get, requestUri);

        // No body is passed, so SendForCostAsync leaves request.Content unset.
        return await client.SendForCostAsync(request, null);
    }

    /// <summary>Post请求并输出日志</summary>
    /// <param name="client">HttpClient实例</param>
    /// <param name="requestUri">请求路径</param>
    /// <param name="content">请求内容</param>
    /// <returns></returns>
    public static async Task<HttpResponseMessage> PostForCostAsync(this HttpClient client, String requestUri, HttpContent content)
    {
        var request = new HttpRequestMessage(HttpMethod.Post, requestUri);

        return await client.SendForCostAsync(request, content);
    }

    /// <summary>用于性能统计和日志的扩展方法，计算耗时，记录日志</summary>
    /// <param name="client">HttpClient实例</param>
    /// <param name="request">请求消息</param>
    /// <param name="content">请求内容（可空）</param>
    /// <returns></returns>
    public static async Task<HttpResponseMessage> SendForCostAsync(this HttpClient client, HttpRequestMessage request, HttpContent content)
    {
        if (content != null) request.Content = content;

        var sw = Stopwatch.StartNew();
        var status = "";
        // Stays 0 when SendAsync itself throws, so the exception Source then ends with "[0]".
        var code = 0;
        try
        {
            var response = await client.SendAsync(request);

            // Read before EnsureSuccessStatusCode, so a 404 still yields "[404]" in the exception
            // Source.
            code = (Int32)response.StatusCode;
            response.EnsureSuccessStatusCode();

            status = "ok";

            return response;
        }
        catch (Exception ex)
        {
            // 把请求地址和状态码写到异常的Source中，方便上层解析
            ex.Source = String.Format("{0}/{1} [{2}]", client?.BaseAddress, request.RequestUri, code);
            // A bare throw keeps the original stack trace.
            throw;
        }
        finally
        {
            sw.Stop();

            // Runs on both success and failure. On failure status is still empty, so the line
            // lacks "ok".
            XTrace.WriteLine("cost {0} {1} {2}ms", status, request.RequestUri?.PathAndQuery, sw.ElapsedMilliseconds);
        }
    }
}
