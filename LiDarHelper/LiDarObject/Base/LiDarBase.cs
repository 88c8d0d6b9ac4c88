using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Media;
using LiDarHelper.Interface;
using LiDarHelper.LiDarObject.LPoint;
using LiDarHelper.Public;

namespace LiDarHelper.LiDarObject.Base
{
    /// <summary>
    /// A scanner model (the plug-ins derive from its subclasses) and its live stream.
    /// <para>Stream: each revolution the scanner sends one UDP packet to its Host "ip:port", and it
    /// answers the command <see cref="LiDarCmd.Zone"/> with one packet to the sender. Packet layout,
    /// little-endian: 0-1 sync 0x5AA5; 2-3 model id; 4-7 packet number; 8-9 start and 10-11 end
    /// angle (0.01°); 12-13 active bank (0xFFFF: none); 14-15 output bits; 16-23 reserved (0);
    /// 24-25 speed in RPM, bit 15 set while the speed is steady; 26-27 point count n; then n points
    /// of 4 bytes: angle (uint16, 0.01°) and distance (uint16, mm).</para>
    /// </summary>
    public abstract class LiDarBase : IDisposable
    {
        public const int HeaderSize = 28;
        public const ushort Sync = 0x5AA5;

        /// <summary>The open stream socket; null when closed.</summary>
        private volatile UdpClient client;
        private IPEndPoint remote;

        public string ModelName { get; set; }
        public int ModelId { get; set; }

        /// <summary>Field of view, in 0.01°.</summary>
        public int StartAng { get; set; }
        public int EndAng { get; set; }

        public ImageSource Icon { get; set; }

        /// <summary>TFTP port of the model's bank image.</summary>
        public int BinPort { get; set; } = 69;

        public bool IsOpen => client != null;

        /// <summary>One frame per packet, raised off the UI thread.</summary>
        public event EventHandler<CloudFrame> RefreshEvent;

        /// <summary>Zone state of every packet, raised off the UI thread (see <see cref="ISafeLiDar"/>).</summary>
        public event EventHandler<SafeZoneEventArgs> SafeZoneReceive;

        /// <summary>
        /// Opens the stream: listens on ep.Port and takes packets from ep.Address only. A second
        /// call replaces the first.
        /// </summary>
        public void Conn(IPEndPoint ep)
        {
            Dispose();
            var udp = new UdpClient(new IPEndPoint(IPAddress.Any, ep.Port));
            remote = ep;
            client = udp;
            new Thread(() => Read(udp, ep.Address)) { IsBackground = true }.Start();
        }

        /// <summary>Asks the scanner for its zone state; nothing happens while the stream is closed.</summary>
        public void CheckSafeZone()
        {
            var data = Encoding.UTF8.GetBytes(LiDarCmd.Zone);
            try
            {
                client?.Send(data, data.Length, new IPEndPoint(remote.Address, LiDarCmd.Port));
            }
            catch (ObjectDisposedException)
            {
                // Closed meanwhile.
            }
        }

        private void Read(UdpClient udp, IPAddress from)
        {
            var sender = new IPEndPoint(IPAddress.Any, 0);
            while (udp == client)
            {
                byte[] data;
                try
                {
                    data = udp.Receive(ref sender);
                }
                catch (Exception)
                {
                    // Closed by Dispose (the loop ends), or a reset after a datagram to a closed port.
                    continue;
                }
                if (!sender.Address.Equals(from) || data.Length < HeaderSize || BitConverter.ToUInt16(data, 0) != Sync) continue;
                var points = new CloudPoint[Math.Min(BitConverter.ToUInt16(data, 26), (data.Length - HeaderSize) / 4)];
                for (var i = 0; i < points.Length; i++)
                {
                    var angle = BitConverter.ToUInt16(data, HeaderSize + i * 4) / 100f;
                    var r = BitConverter.ToUInt16(data, HeaderSize + i * 4 + 2) / 1000f;
                    var rad = angle * Math.PI / 180;
                    points[i] = new CloudPoint { Angle = angle, R = r, X = (float)(r * Math.Cos(rad)), Y = (float)(r * Math.Sin(rad)) };
                }
                SafeZoneReceive?.Invoke(this, new SafeZoneEventArgs
                {
                    Input = BitConverter.ToUInt16(data, 12),
                    Output = BitConverter.ToUInt16(data, 14),
                    Data = data
                });
                RefreshEvent?.Invoke(this, new CloudFrame { PointClouds = { points } });
            }
        }

        /// <summary>Closes the stream; may come more than once.</summary>
        public void Dispose()
        {
            var udp = client;
            client = null;
            udp?.Dispose();
        }
    }
}
