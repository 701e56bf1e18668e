/*
 * Builds a configured HttpClient. The static constructor sets process-wide TLS and connection
 * limits once, before first use. Each constructor either builds a handler through Init (cookies
 * off, optional proxy and credentials) or takes a caller's handler. The header methods then add
 * default headers that go with every request from this client.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;

namespace DRARELOR.Scan.Utilities
{
    /// <summary>
    /// HttpClient帮助类
    /// </summary>
    public class HttpClientHelp
    {
        public HttpClient HttpClient { get; private set; }
        public HttpClientHandler HttpClientHandler { get; private set; }
        public CookieContainer cookieContainer { get; private set; }

        static HttpClientHelp()
        {
            // These settings are process-wide, so they apply to every connection made afterwards,
            // not just to this class's connections.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            ServicePointManager.DefaultConnectionLimit = 1024;       //默认连接限制 
        }

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public HttpClientHelp() : this(null, null, null)
        {

        }
        public HttpClientHelp(IWebProxy proxy) : this(proxy, null, null)
        {
        }
        public HttpClientHelp(IWebProxy proxy, string serverUserName, string serverPwd)
        {
            cookieContainer = new CookieContainer();
            Init(proxy, serverUserName, serverPwd);
            // Passing false keeps the handler alive when the client is disposed, so the handler
            // must be disposed separately.
            HttpClient = new HttpClient(HttpClientHandler, false);
        }
        public HttpClientHelp(HttpClientHandler handler)
    	{
            cookieContainer = new CookieContainer();
    		HttpClientHandler = handler;
    		HttpClient = new HttpClient(HttpClientHandler,false);
    	}

        public void AddUserAgent(string UserAgent)
        {
            // Add appends rather than replaces, so calling this twice sends two user-agent values.
            HttpClient.DefaultRequestHeaders.Add("user-agent",UserAgent);
        }
        public void AddAuthentication(string auth)
        {
            HttpClient.DefaultRequestHeaders.Add("Authentication", auth);
        }

        /**
         * 追加请求头
         * **/
        public void AppendReqHeader(IDictionary<string, string> myHeader)
        {
            foreach (var item in myHeader)
            {
                // Add throws when a name belongs to content headers, such as Content-Type, rather
                // than to request headers.
                HttpClient.DefaultRequestHeaders.Add(item.Key, item.Value);
            }
        }


        private void Init(IWebProxy proxy, string serverUserName, string serverPwd)
        {
            // With UseCookies false, the handler neither stores nor sends cookies, so any cookie
            // must be set as a header by hand.
            HttpClientHandler = new HttpClientHandler { UseCookies = false };
            if (proxy != null)
            {
                HttpClientHandler.UseProxy = true;
                HttpClientHandler.Proxy = proxy;
            }
            else
            {
                HttpClientHandler.UseProxy = false;
            }
            if (!string.IsNullOrEmpty(serverUserName))
            {
                // PreAuthenticate sends the credentials on later requests once the first challenge
                // succeeds. serverPwd is used as given, even when it is null.
                HttpClientHandler.PreAuthenticate = true;
                HttpClientHandler.UseDefaultCredentials = false;
                HttpClientHandler.Credentials = new NetworkCredential(serverUserName, serverPwd);
            }
        }
    }
}
