// Runs one stand-in, picked by the first argument, until it is stopped.
using System;
using System.IO;
using System.Threading;

namespace SplitFlowStubs
{
    public static class Program
    {
        const string Usage = "sort PORT [PLAN.json] | scan SITE [USER] [PORT=10501] [PROGRAM_PORT=29221] | plc IP PORT";

        public static int Main(string[] args)
        {
            string Arg(int i, string def) => args.Length > i ? args[i] : def;
            switch (Arg(0, ""))
            {
                case "sort" when args.Length >= 2:
                    var plan = Arg(2, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sortplan.json"));
                    new SortService(int.Parse(args[1]), plan).Start();
                    Console.WriteLine($"分拣服务 http://127.0.0.1:{args[1]}/ ({plan})");
                    Thread.Sleep(Timeout.Infinite);
                    return 0;
                case "scan" when args.Length >= 2:
                    using (var client = new ScanClient(int.Parse(Arg(3, "10501")), int.Parse(Arg(4, "29221")), args[1], Arg(2, "U001")))
                    {
                        Console.WriteLine(ScanClient.Usage);
                        string line;
                        while ((line = Console.ReadLine()) != null)
                        {
                            client.Command(line);
                        }
                    }
                    return 0;
                case "plc" when args.Length >= 3:
                    new PlcDevice(args[1], int.Parse(args[2]));
                    Thread.Sleep(Timeout.Infinite);
                    return 0;
                default:
                    Console.WriteLine(Usage);
                    return 1;
            }
        }
    }
}
