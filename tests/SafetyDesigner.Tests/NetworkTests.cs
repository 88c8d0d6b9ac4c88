using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using LiDarHelper.Interface;
using LiDarHelper.LiDarObject.LPoint;
using LiDarHelper.LiDarObject._2D;
using LiDarHelper.Public;
using Xunit;

namespace SafetyDesigner.Tests
{
    [Collection("Device")]
    public class NetworkTests
    {
        private readonly DeviceFixture fixture;

        public NetworkTests(DeviceFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>A port on 127.0.0.1 where nothing listens.</summary>
        private static int FreePort()
        {
            // Binding to port 0 makes the operating system choose an unused port. The socket is
            // closed on return, so nothing listens there afterwards.
            using var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            return ((IPEndPoint)udp.Client.LocalEndPoint).Port;
        }

        /// <summary>
        /// The reply is a block of "Key:Value" lines separated by \r\n, as the Split in the first
        /// command test shows.
        /// </summary>
        private string GetUuid() => LiDarCmd.SendCrptyStr("get uuid", fixture.IP);

        [Fact]
        public void SearchFindsTheScannerOncePerStartAndAgainAfterDispose()
        {
            var found = new ConcurrentQueue<NetInfo>();
            var search = new SearchLiDar();
            search.NewLiDar += (s, info) => found.Enqueue(info);

            search.Start();
            Assert.True(SpinWait.SpinUntil(() => found.Count == 1, 3000));
            // Dispose is called twice to show that a second call is harmless. Start then works
            // again on the same object.
            search.Dispose();
            search.Dispose();
            search.Start();
            Assert.True(SpinWait.SpinUntil(() => found.Count == 2, 3000));
            // The short pause gives any duplicate announcement time to arrive before the count is
            // checked to be exactly 2.
            Thread.Sleep(300);

            Assert.Equal(2, found.Count);
            found.TryPeek(out var first);
            Assert.Equal(("GS1-5", 769, fixture.Device.SerialNo, fixture.IP, fixture.Device.Host), (first.Model, first.ModelID, first.SerialNo, first.IP, first.Host));
            // FindLiDar's check: the stream reaches this PC when Host names the local address.
            Assert.Contains(first.Bind, first.Host);
        }

        [Fact]
        public void CommandsAreAnsweredAndASilentPortGivesNull()
        {
            Assert.Contains("SerialNo:" + fixture.Device.SerialNo, GetUuid().Split("\r\n"));
            // Port 13700 answers QueryNet with the same serial number that the uuid command gives.
            Assert.Equal(fixture.Device.SerialNo, LiDarCmd.QueryNet(new IPEndPoint(IPAddress.Parse(fixture.IP), 13700)).SerialNo);
            // A port with no listener makes QueryNet return null instead of throwing.
            Assert.Null(LiDarCmd.QueryNet(new IPEndPoint(IPAddress.Parse(fixture.IP), FreePort())));
        }

        [Fact]
        public void ConnDeliversFramesWithPoints()
        {
            var frames = new ConcurrentQueue<CloudFrame>();
            using var lidar = new Gs_x();
            lidar.RefreshEvent += (s, frame) => frames.Enqueue(frame);

            // The stream port is the part of Host after the colon, as in "ip:port".
            lidar.Conn(new IPEndPoint(IPAddress.Parse(fixture.IP), int.Parse(fixture.Device.Host.Split(':')[1])));

            Assert.True(SpinWait.SpinUntil(() => frames.Count >= 2, 3000));
            frames.TryPeek(out var first);
            var point = first.PointClouds[0][0];
            Assert.True(first.PointClouds[0].Length > 100);
            // R is the planar distance √(X²+Y²), checked to three decimal places.
            Assert.Equal(point.R, MathF.Sqrt(point.X * point.X + point.Y * point.Y), 3);
        }

        [Fact]
        public void CheckSafeZoneDeliversBankOutputsAndData()
        {
            // Listening on a port the stream does not go to, only the answer to CheckSafeZone arrives.
            SafeZoneEventArgs zone = null;
            fixture.Device.Bank = 2;
            using var lidar = new Gs_x();
            lidar.SafeZoneReceive += (s, e) => zone = e;
            lidar.Conn(new IPEndPoint(IPAddress.Parse(fixture.IP), FreePort()));

            lidar.CheckSafeZone();

            Assert.True(SpinWait.SpinUntil(() => zone != null, 3000));
            fixture.Device.Bank = 0;
            // Input carries the active bank, and Output carries the bitmask 0x07.
            Assert.Equal((2, 0x07), ((int)zone.Input, (int)zone.Output));
            // The ushort at byte 24 holds 600 in its low 15 bits, and its top bit is masked off.
            Assert.Equal(600, BitConverter.ToUInt16(zone.Data, 24) & 0x7FFF);
            // The ushort at byte 26 counts the 4-byte records that follow a 28-byte header. For
            // example, 68 bytes give (68−28)/4 = 10.
            Assert.Equal((zone.Data.Length - 28) / 4, BitConverter.ToUInt16(zone.Data, 26));
        }

        [Fact]
        public void FactoryFindsThePluginsBesideTheProgramAndSkipsBrokenOnes()
        {
            var factory = new OleLiDarFactory();

            // Exactly one listed plug-in is a TestScanner.
            var plugin = Assert.Single(factory.PluginsList, p => p is TestScanner);
            Assert.DoesNotContain(factory.PluginsList, p => p is BrokenScanner);
            var created = factory.Create(TestScanner.Id);
            Assert.IsType<TestScanner>(created);
            // Create returns a new instance, not the object kept in PluginsList.
            Assert.NotSame(plugin, created);
            // A plug-in whose constructor throws is missing from the list, and asking for it by
            // its Id gives null.
            Assert.Null(factory.Create(BrokenScanner.Id));
        }
    }

    /// <summary>A plug-in as Extend writes them, found by the factory in this test assembly.</summary>
    public class TestScanner : Gs_x
    {
        /// <summary>
        /// This Id is what the factory's Create uses to find this plug-in.
        /// </summary>
        public const int Id = 0x7001;

        public TestScanner()
        {
            ModelId = Id;
        }
    }

    /// <summary>A plug-in whose constructor fails, as the Extend plug-ins do where WPF is missing.</summary>
    public class BrokenScanner : Gs_x
    {
        public const int Id = 0x7002;

        public BrokenScanner()
        {
            ModelId = Id;
            // Because this constructor always throws, the factory's skip path is exercised.
            throw new InvalidOperationException("no WPF");
        }
    }
}
