using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Application.Controllers;
using SDK.Packets;
using Xunit;

// The program's controllers are singletons, so the tests share one started program and run one at
// a time on one thread.
[assembly: CollectionBehavior(DisableTestParallelization = true, MaxParallelThreads = 1)]

namespace Application.Tests
{
    /// <summary>
    /// Every test class joins this collection, so the program starts once before the first test
    /// and is shut down, as at its end, after the last.
    /// </summary>
    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }

    public sealed class AppFixture : IDisposable
    {
        public AppFixture()
        {
            App.Start();
        }

        public void Dispose()
        {
            Program.Cleanup();
            Directory.Delete(App.Root, true);
        }
    }

    /// <summary>
    /// Starts the program once, with its profile and language folders in a temporary folder, and
    /// polls it as its timer does.
    /// </summary>
    static class App
    {
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "test-profile-" + Process.GetCurrentProcess().Id);

        static bool started_;

        public static void Start()
        {
            if (started_)
                return;

            started_ = true;
            Directory.CreateDirectory(Root);
            ContBoot.Instance.BootOption.ProfilePath = Path.Combine(Root, "profile");
            ContBoot.Instance.BootOption.LanguagePath = Path.Combine(Root, "language");
            Program.Startup();
        }

        /// <summary>
        /// Polls the program until the condition holds; false when the time runs out first.
        /// </summary>
        public static bool PollUntil(Func<bool> condition, int timeout = 5000)
        {
            var sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < timeout)
            {
                Program.Poll();
                System.Windows.Forms.Application.DoEvents();
                if (condition())
                    return true;
                Thread.Sleep(5);
            }
            return false;
        }

        /// <summary>
        /// Packets the program keeps, oldest first.
        /// </summary>
        public static PacketObject[] Packets()
        {
            return ContPacket.Instance.GetRecentPackets(ulong.MaxValue, null).ToArray();
        }

        /// <summary>
        /// Whether the program keeps an input packet from the gate with exactly these bytes.
        /// </summary>
        public static bool Received(Modules.MdGate gate, params byte[] data)
        {
            return Packets().Any(p => p.Owner == gate.ID && p.DataType == DataType.Binary && p.Direction == Direction.Input && p.BinData.SequenceEqual(data));
        }

        public static Modules.MdGate CreateGate(string alias, Guid driver_id, DDK.DeviceProperty property)
        {
            var driver = ContGate.Instance.DeviceManager.LoadDriver(driver_id);
            return ContGate.Instance.CreateGate(alias, driver, property);
        }

        /// <summary>
        /// Removes the gate as its button does, and waits until the program has dropped it.
        /// </summary>
        public static void RemoveGate(Modules.MdGate gate)
        {
            gate.Dispose();
            PollUntil(() => ContGate.Instance.FindGate(gate.ID) == null);
        }

        public static TcpListener Listen()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            return listener;
        }

        public static int FreePort()
        {
            var listener = Listen();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Reads from the stream until count bytes came or the time ran out.
        /// </summary>
        public static byte[] Read(NetworkStream stream, int count, int timeout = 5000)
        {
            var buffer = new byte[count];
            var got = 0;
            var sw = Stopwatch.StartNew();
            while (got < count && sw.ElapsedMilliseconds < timeout)
            {
                Program.Poll();
                if (stream.DataAvailable)
                    got += stream.Read(buffer, got, count - got);
                else
                    Thread.Sleep(5);
            }
            return buffer.Take(got).ToArray();
        }

        public static readonly Guid TcpClientDriver = new Guid("64BE626B-C6F4-4BE9-A196-086088525A53");
        public static readonly Guid TcpServerDriver = new Guid("687C89A9-BCB5-42D8-879E-0AC96724C73F");
        public static readonly Guid UdpDriver = new Guid("75A31A26-1C7B-4C33-9C9E-E59B2A230E19");
    }
}
