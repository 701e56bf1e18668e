using System;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DRARELOR.Scan.ClientData.SplitFlow.Models;
using DRARELOR.Scan.ClientData.SplitFlow.Models.Enums;
using DRARELOR.Scan.ClientData.SplitFlow.Services;
using DRARELOR.Scan.Utilities;
using SplitFlowApp.Commons;
using SplitFlowApp.Models;
using SplitFlowApp.Services;
using Xunit;

namespace SplitFlowApp.Tests
{
    /// <summary>
    /// The jobs that the scanning client, the sort services and the PLC serve.
    /// </summary>
    [Collection("parties")]
    public class PartiesTests
    {
        /// <summary>
        /// Shared with the other tests of the collection, so a change to p.Cfg, such as a schema,
        /// stays for the tests that run later.
        /// </summary>
        readonly Parties p;

        public PartiesTests(Parties parties)
        {
            p = parties;
        }

        /// <summary>A new bill code of the given route prefix.</summary>
        static string Bill(string route)
        {
            return route + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        static SortDBModel Stored(string bill)
        {
            // Fails unless exactly one stored row has this bill; the unique codes from Bill are
            // what make a single row possible.
            return Assert.Single(DataViewService.GetDataFromDB(DateTime.MinValue, DateTime.MinValue, bill, int.MaxValue));
        }

        [Fact]
        public void AuthorisesTheSiteRefusesALineOfAnotherAndDropsOn403()
        {
            p.EnsureAuthed();
            Assert.Equal(Parties.Site, APPRunInfo.SiteCode);

            // A line of site S02 no longer matches the authorised site S01, so the next
            // authorisation check has to report a refusal with that text.
            p.Cfg.Schema = "S02L1";
            p.Udp.SetAuthStatus(false);
            var refused = Parties.Next(p.Exec.Auths, a => !a.Auth);
            Assert.Equal("配置中的分拣线[S02L1]与当前网点[S01]不一致！", refused.Msg);

            // Once the schema is back on a line of S01, the test waits for a successful result
            // rather than calling for one.
            p.Cfg.Schema = "S01L1";
            Assert.Equal("S01L1", Parties.Next(p.Exec.Auths, a => a.Auth).SortLine);

            p.Scan.Command("deny");
            Parties.Next(p.Exec.Auths, a => a.Auth);
        }

        [Fact]
        public void SortLinesOfTheSiteComeFromTheSortPlanService()
        {
            Assert.Equal(new[] { "S01L1", "S01L2" }, SplitFlowService.GetSortSchemaData("S01").Select(l => l.Code));
            Assert.Empty(SplitFlowService.GetSortSchemaData("S09"));
        }

        [Fact]
        public void TransferSendsTheChuteToThePlcAndReplies()
        {
            p.WithPlc(plc =>
            {
                // Takes the first frame the PLC gets after connecting; the PLC test below shows
                // that it is the default-parameters frame.
                Parties.Next(plc.Frames);
                DRARELORScanService.ChangePipeline("S01L1");

                var bill = Bill("7521");
                // Ask empties the client's queue first, so the reply it returns belongs to this
                // transfer.
                var reply = p.Ask($"transfer {bill} U001 1.5", "feedback");

                Assert.Equal(0, (int)reply["code"]);
                Assert.Equal("2", (string)reply["data"]["Layer"]);
                // The tests pair chutes with frames this way: 2 gives "5902", 3 gives "5903" and 5
                // gives "5905".
                Assert.Equal("5902", Parties.Next(plc.Frames));
                Assert.Contains(p.PushSort.Results, r => (string)r["billCode"] == bill && (string)r["sortPortCode"] == "2");
                var row = Stored(bill);
                Assert.Equal(SortEnum.OK, row.SortEnum);
                Assert.Equal("2", row.Mouth);
            });
        }

        [Fact]
        public void GivenLayerGoesStraightToThePlcAndComesBack()
        {
            p.WithPlc(plc =>
            {
                Parties.Next(plc.Frames);

                var bill = Bill("76");
                // The fifth word is the layer, which, as the test's name says, goes to the PLC as
                // given.
                var reply = p.Ask($"transfer {bill} U001 1.0 3", "feedback");

                Assert.Equal(0, (int)reply["code"]);
                Assert.Equal("3", (string)reply["data"]["Layer"]);
                Assert.Equal("5903", Parties.Next(plc.Frames));
                Assert.Equal("3", Stored(bill).Mouth);
            });
        }

        [Fact]
        public void ExceptionChuteOfThePlanIsRefused()
        {
            // No PLC is connected here; the program refuses the bill before any frame would be
            // sent.
            DRARELORScanService.ChangePipeline("S01L1");

            var bill = Bill("99");
            var reply = p.Ask($"transfer {bill} U001 1.5", "feedback");

            Assert.Equal(1, (int)reply["code"]);
            Assert.Equal("异常格口，格口名：异常口", (string)reply["message"]);
            Assert.Equal(SortEnum.Fail, Stored(bill).SortEnum);
        }

        [Fact]
        public void TranssortingRepliesStatusLayerAndResultKind()
        {
            var done = p.Ask("transsorting B1 750000001 U001 2.0 S01L2", "transsorting");
            Assert.Equal(0, (int)done["code"]);
            Assert.True((bool)done["data"]["Status"]);
            Assert.Equal("3", (string)done["data"]["Layer"]);
            Assert.Equal("B1", (string)done["data"]["BillId"]);

            var failed = p.Ask("transsorting B2 750000002 U001 2.0 S09L1", "transsorting");
            Assert.Equal(1, (int)failed["code"]);
            Assert.Equal((int)SortingLineResultEnum.ServerError, (int)failed["data"]["Result"]);
        }

        [Fact]
        public void SortingChangesTheLineAndFetchesItsPlan()
        {
            var changed = p.Ask("sorting S01L2", "sorting");
            Assert.Equal(0, (int)changed["code"]);
            Assert.Equal(3, DRARELORScanService.GetSortingSolution().Count(s => s.pipeline == "S01L2"));

            // An unknown line is refused, and afterwards no solution is kept at all, not even the
            // S01L2 one from above.
            var unknown = p.Ask("sorting S09L1", "sorting");
            Assert.Equal(1, (int)unknown["code"]);
            Assert.Contains("S09L1", (string)unknown["message"]);
            Assert.Empty(DRARELORScanService.GetSortingSolution());
        }

        [Fact]
        public void ConfigSavedToTheClientComesBack()
        {
            p.EnsureAuthed();

            p.Udp.SaveCloudCfg(new SplitFlowCfgModel { Schema = "S01L2", Protocol = "90" });
            Assert.True(Parties.Next(p.Exec.SetCfgs).Item1);

            p.Udp.GetCloudCfg();
            var cloud = JsonNetHelper.DeserializeObject<SplitFlowCfgModel>(Parties.Next(p.Exec.Cfgs).data);
            Assert.Equal("S01L2", cloud.Schema);
            Assert.Equal("90", cloud.Protocol);
        }

        [Fact]
        public void PlcGetsTheDefaultParametersThenTheTestChute()
        {
            p.WithPlc(plc =>
            {
                Assert.Equal(PLCScoket.DefaultParameters(p.Cfg), Parties.Next(plc.Frames));

                Assert.Equal("ok", PLCScoket.SendMouthNum("5"));
                Assert.Equal("5905", Parties.Next(plc.Frames));
            });

            // WithPlc has closed the socket, so sending a chute now throws instead of sending.
            Assert.Equal("PLC连接失效请重新建立", Assert.Throws<Exception>(() => PLCScoket.SendMouthNum("5")).Message);

            // A controller that answers the default parameters, then falls silent: the chute test
            // gives up after one poll for a reconnect and drops it.
            var cfg = new SplitFlowCfgModel { IP = "127.0.0.1", Port = Parties.FreeTcpPort() };
            // Tries to reach the program's PLC listener every 100 ms until it is up, reads one
            // frame, answers "ok", and then keeps the connection open without ever answering
            // again.
            var silent = Task.Run(() =>
            {
                while (true)
                {
                    var c = new TcpClient();
                    try
                    {
                        c.Connect(cfg.IP, cfg.Port);
                    }
                    catch (SocketException)
                    {
                        c.Close();
                        Thread.Sleep(100);
                        continue;
                    }
                    c.GetStream().Read(new byte[64], 0, 64);
                    c.GetStream().Write(Encoding.ASCII.GetBytes("ok"), 0, 2);
                    return c;
                }
            });
            try
            {
                Assert.Equal("ok", PLCScoket.Connection(cfg));
                // Runs on a task with a 10 s limit, so a send that never returns fails the test
                // instead of hanging it.
                var send = Task.Run(() => PLCScoket.SendMouthNum("5"));
                Assert.True(send.Wait(10000), "the chute test waits for the controller without a limit");
                Assert.Equal("timeout", send.Result);
                // After the timeout the connection is dropped, so the next send throws.
                Assert.Equal("PLC连接失效请重新建立", Assert.Throws<Exception>(() => PLCScoket.SendMouthNum("5")).Message);
            }
            finally
            {
                PLCScoket.Close();
                // The silent client is closed only if it managed to connect within a second.
                if (silent.Wait(1000))
                {
                    silent.Result.Close();
                }
            }
        }

        [Fact]
        public void SortingFailuresCarryTheirKind()
        {
            RunSortResultModel Run(string bill, string line)
            {
                return AutoSortingService.RunSorting(new AutoSortParamModel { BillCode = bill, UserCode = "U001", WeightKG = "1", SortLine = line }, ProtocolEnum.None);
            }

            var noChute = Run("750000001", "S09L1");
            Assert.False(noChute.Status);
            Assert.Equal(SortingCommonEnum.Interface, noChute.SortingCommonEnum);

            // For this bill the plan gives chute 0, which the program refuses itself because
            // chutes start at 1, so the kind is ClientRequest.
            var floor = Run("770000001", "S01L1");
            Assert.False(floor.Status);
            Assert.Equal(SortingCommonEnum.ClientRequest, floor.SortingCommonEnum);
            Assert.Equal("格口校验失败，格口号不小于1，当前：[0]", floor.Msg);

            // S02L1 is in the main plan, so a chute is found, but PushSort knows only the lines of
            // S01 and refuses the result.
            var pushRefused = Run("750000001", "S02L1");
            Assert.False(pushRefused.Status);
            Assert.Equal(SortingCommonEnum.Interface, pushRefused.SortingCommonEnum);
            Assert.StartsWith("推送分拣信息失败", pushRefused.Msg);
        }
    }
}
