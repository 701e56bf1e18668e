// Stand-in for the parcel-scanning client, the host program this plug-in runs beside. It talks to
// the program over UDP on 127.0.0.1: answers "authorize", "setconfig" and "getconfig", prints every
// datagram, and sends the parcels and line changes typed at it.
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SplitFlowStubs
{
    public class ScanClient : IDisposable
    {
        public const string Usage = "transfer BILL USER WEIGHT [LAYER] | transsorting BILLID BILL USER WEIGHT LINE | sorting LINE | deny";

        readonly UdpClient udp;
        readonly IPEndPoint program;
        readonly string siteCode;
        readonly string userCode;
        volatile bool disposed;
        int sequence;

        /// <summary>The configuration the program last saved with "setconfig".</summary>
        string config = "";

        /// <summary>Every datagram received, in arrival order.</summary>
        public BlockingCollection<JObject> Received { get; } = new BlockingCollection<JObject>();

        public ScanClient(int port, int programPort, string siteCode, string userCode)
        {
            udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
            program = new IPEndPoint(IPAddress.Loopback, programPort);
            this.siteCode = siteCode;
            this.userCode = userCode;
            new Thread(Listen) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Sends one typed line to the program; see <see cref="Usage"/>.
        /// </summary>
        public void Command(string line)
        {
            var a = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var cmd = a.Length > 0 ? a[0] : "";
            if (cmd == "transfer" && a.Length >= 4)
                Send(program, Message("transfer", 0, new JObject { ["UserCode"] = a[2], ["Bill"] = a[1], ["WeightKG"] = a[3], ["Layer"] = a.Length > 4 ? a[4] : null, ["SiteCode"] = siteCode }));
            else if (cmd == "transsorting" && a.Length >= 6)
                Send(program, Message("transsorting", 0, new JObject { ["BillId"] = a[1], ["Bill"] = a[2], ["UserCode"] = a[3], ["WeightKG"] = a[4], ["SortingLine"] = a[5], ["SiteCode"] = siteCode }));
            else if (cmd == "sorting" && a.Length >= 2)
                Send(program, Message("sorting", 0, new JObject { ["SortingLine"] = a[1] }));
            else if (cmd == "deny")
                Send(program, Message("authorize", 403, null));
            else if (cmd != "")
                Console.WriteLine(Usage);
        }

        public void Dispose()
        {
            disposed = true;
            udp.Close();
        }

        void Listen()
        {
            while (!disposed)
            {
                try
                {
                    IPEndPoint from = null;
                    var text = Encoding.UTF8.GetString(udp.Receive(ref from));
                    Console.WriteLine("R " + text);
                    var msg = JObject.Parse(text);
                    Answer(msg, from);
                    Received.Add(msg);
                }
                catch (Exception ex) when (!disposed)
                {
                    Console.WriteLine(ex.Message);
                }
                catch
                {
                    return;
                }
            }
        }

        void Answer(JObject msg, IPEndPoint from)
        {
            var action = (string)msg["action"];
            JToken data;
            switch (action)
            {
                case "authorize":
                    data = new JObject { ["DeviceCode"] = msg["data"]?["DeviceCode"], ["UserCode"] = userCode, ["SiteCode"] = siteCode };
                    break;
                case "setconfig":
                    config = (string)msg["data"] ?? "";
                    data = null;
                    break;
                case "getconfig":
                    data = config;
                    break;
                default:
                    return;
            }
            var reply = Message(action, 0, data);
            reply["sequence"] = msg["sequence"];
            Send(from, reply);
        }

        JObject Message(string action, int code, JToken data)
        {
            return new JObject
            {
                ["action"] = action,
                ["sequence"] = Interlocked.Increment(ref sequence),
                ["code"] = code,
                ["message"] = code == 0 ? "" : "未授权",
                ["data"] = data,
            };
        }

        void Send(IPEndPoint to, JObject msg)
        {
            var text = msg.ToString(Formatting.None);
            var bytes = Encoding.UTF8.GetBytes(text);
            udp.Send(bytes, bytes.Length, to);
            Console.WriteLine("S " + text);
        }
    }
}
