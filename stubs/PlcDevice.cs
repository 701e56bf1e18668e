// Stand-in for the diverter PLC, a device. It connects to the program's PLC listener, prints each
// frame it gets as hex and answers the two ASCII bytes "ok"; when the program closes the
// connection it waits for the next listener.
using System;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SplitFlowStubs
{
    public class PlcDevice : IDisposable
    {
        readonly string host;
        readonly int port;
        volatile bool disposed;
        TcpClient client;

        /// <summary>Every frame received, as upper-case hex.</summary>
        public BlockingCollection<string> Frames { get; } = new BlockingCollection<string>();

        public PlcDevice(string host, int port)
        {
            this.host = host;
            this.port = port;
            new Thread(Run) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            disposed = true;
            client?.Close();
        }

        void Run()
        {
            Console.WriteLine($"等待PLC监听 {host}:{port}");
            while (!disposed)
            {
                try
                {
                    using (client = new TcpClient())
                    {
                        client.Connect(host, port);
                        Console.WriteLine($"已连接 {host}:{port}");
                        var stream = client.GetStream();
                        var buffer = new byte[256];
                        int n;
                        while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            var hex = BitConverter.ToString(buffer, 0, n).Replace("-", "");
                            Console.WriteLine("R " + hex);
                            Frames.Add(hex);
                            stream.Write(Encoding.ASCII.GetBytes("ok"), 0, 2);
                        }
                        Console.WriteLine("连接已关闭");
                    }
                }
                catch (Exception) when (!disposed)
                {
                    Thread.Sleep(500);
                }
                catch
                {
                    return;
                }
            }
        }
    }
}
