using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using DRARELOR.Scan.ClientData.SplitFlow.Models;
using DRARELOR.Scan.ClientData.SplitFlow.Services;
using DRARELOR.Scan.Services;
using DRARELOR.Scan.Utilities;
using Newtonsoft.Json.Linq;
using SplitFlowApp.Models;
using SplitFlowApp.Services;
using SplitFlowApp.Services.IService;
using SplitFlowStubs;
using Xunit;

namespace SplitFlowApp.Tests
{
    [CollectionDefinition("parties")]
    public class PartiesCollection : ICollectionFixture<Parties>
    {
    }

    /// <summary>
    /// The program's UDP service, HTTP services and PLC socket joined to the stand-ins of stubs/:
    /// the sort services, the scanning client (site S01) and the PLC.
    /// </summary>
    public class Parties : IDisposable
    {
        public const string Site = "S01";

        public readonly SplitFlowCfgModel Cfg;
        public readonly SortService Sort;
        public readonly SortService PushSort;
        public readonly ScanClient Scan;
        public readonly UDPService Udp;
        public readonly Recorder Exec = new Recorder();

        public Parties()
        {
            var plan = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sortplan.json");
            int sortPort = FreeTcpPort(), pushPort = FreeTcpPort();
            Sort = new SortService(sortPort, plan).Start();

            // Results go to a second sort service that knows only site S01's lines, so a result of
            // a line of S02 is refused there.
            var pushPlan = JObject.Parse(File.ReadAllText(plan));
            pushPlan["sites"].Where(s => (string)s["siteCode"] != Site).ToList().ForEach(s => s.Remove());
            var pushFile = Path.GetTempFileName();
            File.WriteAllText(pushFile, pushPlan.ToString());
            PushSort = new SortService(pushPort, pushFile).Start();

            var url = $"http://127.0.0.1:{sortPort}/";
            Cfg = new SplitFlowCfgModel
            {
                Schema = "S01L1",
                Protocol = "10",
                Delay1 = "250",
                RunTime1 = "100",
                Speed1 = "600",
                DomainGetSchema = url,
                DomainOpenPipeline = url,
                DomainGetMouthNum = url,
                DomainPushSortResult = $"http://127.0.0.1:{pushPort}/",
            };
            SplitFlowCfgModel.SetCurrent(Cfg);
            // The services read their addresses once, when first used.
            foreach (var service in new[] { typeof(VenusService), typeof(StartPipelineService), typeof(SortingSettingService), typeof(GetMouthNumService), typeof(PushSortingResultService) })
            {
                RuntimeHelpers.RunClassConstructor(service.TypeHandle);
            }

            int programPort = FreeUdpPort(), scanPort = FreeUdpPort();
            Scan = new ScanClient(scanPort, programPort, Site, "U001");
            Udp = new UDPService(new UdpClient(new IPEndPoint(IPAddress.Loopback, programPort)), new[] { scanPort }, Exec);
        }

        /// <summary>
        /// Makes the fixture's settings current again and sends the line to the scanning client,
        /// returning its answer of the given action.
        /// </summary>
        public JObject Ask(string line, string action)
        {
            SplitFlowCfgModel.SetCurrent(Cfg);
            while (Scan.Received.TryTake(out _))
            {
            }
            Scan.Command(line);
            return Next(Scan.Received, m => (string)m["action"] == action);
        }

        /// <summary>
        /// Connects the program's PLC listener to a PLC stand-in, as 建立PLC连接 does, for the
        /// length of the body.
        /// </summary>
        public void WithPlc(Action<PlcDevice> body)
        {
            Cfg.IP = "127.0.0.1";
            Cfg.Port = FreeTcpPort();
            using (var plc = new PlcDevice(Cfg.IP, Cfg.Port))
            {
                SplitFlowService.ConnectPLC(Cfg);
                try
                {
                    body(plc);
                }
                finally
                {
                    PLCScoket.Close();
                }
            }
        }

        public void EnsureAuthed()
        {
            SplitFlowCfgModel.SetCurrent(Cfg);
            Cfg.Schema = "S01L1";
            for (int i = 0; i < 100 && !Udp.IsAuthed; i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            Assert.True(Udp.IsAuthed);
        }

        /// <summary>The first item that matches, waiting up to 8 s; others are dropped.</summary>
        public static T Next<T>(BlockingCollection<T> items, Func<T, bool> match = null)
        {
            var end = DateTime.Now.AddSeconds(8);
            while (items.TryTake(out var item, (int)Math.Max(0, (end - DateTime.Now).TotalMilliseconds)))
            {
                if (match == null || match(item))
                {
                    return item;
                }
            }
            throw new TimeoutException("nothing came");
        }

        public static int FreeTcpPort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        static int FreeUdpPort()
        {
            using (var u = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                return ((IPEndPoint)u.Client.LocalEndPoint).Port;
            }
        }

        public void Dispose()
        {
            Udp.SplitFlowClient.Close();
            Udp.SplitFlowClient = null;
            Scan.Dispose();
            Sort.Dispose();
            PushSort.Dispose();
        }
    }

    /// <summary>
    /// Stands where the main window is: records what the UDP service reports.
    /// </summary>
    public class Recorder : IExecService
    {
        public readonly BlockingCollection<AuthResult> Auths = new BlockingCollection<AuthResult>();
        public readonly BlockingCollection<SplitFlowBaseStringModel> Cfgs = new BlockingCollection<SplitFlowBaseStringModel>();
        public readonly BlockingCollection<Tuple<bool, string>> SetCfgs = new BlockingCollection<Tuple<bool, string>>();

        public void GetCfg(SplitFlowBaseStringModel resp) => Cfgs.Add(resp);
        public void SetCfg(bool ok, string msg) => SetCfgs.Add(Tuple.Create(ok, msg));
        public void SetStatus(string statusMsg) { }
        public void Authed(AuthResult authResult) => Auths.Add(authResult);
        public void ProcessResult() { }
        public void UDPRecBill(SplitFlowParamModel m) { }
    }
}
