// Stand-in for the sort services that src/DRARELOR/Scan/Services calls over HTTP (sort lines of a
// site, line start, sort plan, chute lookup, result upload). A small working replacement: it
// answers from its data file (sortplan.json) and computes each chute from the bill code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SplitFlowStubs
{
    public class SortService : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly JObject data;

        /// <summary>Sort results the program pushed, in arrival order.</summary>
        public List<JObject> Results { get; } = new List<JObject>();

        public SortService(int port, string planFile)
        {
            data = JObject.Parse(File.ReadAllText(planFile));
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        }

        public SortService Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
            return this;
        }

        public void Dispose()
        {
            listener.Close();
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch { return; }

                var req = ctx.Request;
                JObject reply = null;
                if (req.HttpMethod == "GET" && req.Url.AbsolutePath == "/venus/getSortLineByCode")
                {
                    reply = SortLines(req.QueryString["siteCode"]);
                }
                else if (req.HttpMethod == "POST" && req.Url.AbsolutePath == "/branchweb/sortservice")
                {
                    using (var reader = new StreamReader(req.InputStream, Encoding.UTF8))
                    {
                        reply = Answer(reader.ReadToEnd());
                    }
                }
                Console.WriteLine($"{req.HttpMethod} {req.Url.PathAndQuery} -> {reply?.ToString(Formatting.None) ?? "404"}");

                if (reply == null)
                {
                    ctx.Response.StatusCode = 404;
                }
                else
                {
                    var bytes = Encoding.UTF8.GetBytes(reply.ToString(Formatting.None));
                    ctx.Response.ContentType = "application/json; charset=utf-8";
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                ctx.Response.Close();
            }
        }

        JObject SortLines(string siteCode)
        {
            var site = data["sites"].FirstOrDefault(s => (string)s["siteCode"] == siteCode);
            var lines = site?["lines"].Select(l => new JObject { ["lineCode"] = l["lineCode"], ["lineName"] = l["lineName"] });
            return Reply(true, "", new JArray(lines ?? Enumerable.Empty<JObject>()));
        }

        /// <summary>
        /// Body: data_digest=…&amp;msg_type=…&amp;company_id=…&amp;data=JSON, the JSON not URL-encoded.
        /// </summary>
        JObject Answer(string body)
        {
            int at = body.IndexOf("&data=", StringComparison.Ordinal);
            var msgType = body.Substring(0, at < 0 ? body.Length : at).Split('&')
                .Select(p => p.Split(new[] { '=' }, 2))
                .Where(kv => kv[0] == "msg_type" && kv.Length == 2)
                .Select(kv => kv[1]).FirstOrDefault();
            var item = JObject.Parse(at < 0 ? "{}" : body.Substring(at + 6));
            var lineCode = (string)item.GetValue("pipeline", StringComparison.OrdinalIgnoreCase);

            var line = data["sites"].SelectMany(s => s["lines"]).FirstOrDefault(l => (string)l["lineCode"] == lineCode);
            if (line == null)
            {
                return Reply(false, $"分拣线不存在：{lineCode}", null);
            }

            switch (msgType)
            {
                case "WCS_PIPELINE_STATUS":
                    return Reply(true, "", lineCode);
                case "WCS_SORTING_SETTING":
                    return Reply(true, "", new JArray(line["plan"].Select(p => new JObject(((JObject)p).Properties()) { ["pipeline"] = lineCode })));
                case "WCS_SORTING_INFO":
                    return Reply(true, "", new JObject { ["sortPortCode"] = new JArray(Chute(line, (string)item["billCode"] ?? "")) });
                case "WCS_SORTING_RESULT":
                    lock (Results)
                    {
                        Results.Add(item);
                    }
                    return Reply(true, "", "");
                default:
                    return Reply(false, $"未知消息类型：{msgType}", null);
            }
        }

        /// <summary>
        /// The destination of the longest bill-code prefix, looked up in the line's plan; without
        /// one, the line's exception chute (sort code 99…).
        /// </summary>
        string Chute(JToken line, string billCode)
        {
            var route = data["routes"]
                .Where(r => billCode.StartsWith((string)r["prefix"], StringComparison.Ordinal))
                .OrderByDescending(r => ((string)r["prefix"]).Length)
                .FirstOrDefault();
            var plan = line["plan"];
            var entry = plan.FirstOrDefault(p => route != null && (string)p["sortCode"] == (string)route["sortCode"])
                ?? plan.First(p => ((string)p["sortCode"]).StartsWith("99", StringComparison.Ordinal));
            return (string)entry["sortPortCode"];
        }

        static JObject Reply(bool ok, string message, JToken result)
        {
            return new JObject
            {
                ["statusCode"] = ok ? "200" : "400",
                ["status"] = ok ? "true" : "false",
                ["message"] = message,
                ["result"] = result,
            };
        }
    }
}
