using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LiDarHelper.Public.Function;

namespace LiDarHelper.Public
{
    /// <summary>
    /// Finds scanners: sends <see cref="LiDarCmd.Uuid"/> to the address of the ini key SearchIP (a
    /// scanner's address, or on a real network its broadcast address) and raises
    /// <see cref="NewLiDar"/> off the UI thread for every answer within <see cref="LiDarCmd.Timeout"/>.
    /// </summary>
    public class SearchLiDar : IDisposable
    {
        /// <summary>Counts the starts and stops; a search raises events only while it is the latest.</summary>
        private int run;

        public event EventHandler<NetInfo> NewLiDar;

        /// <summary>Ends any search still running and starts a new one.</summary>
        public void Start()
        {
            var id = Interlocked.Increment(ref run);
            var ip = IrIni.ReadString("SearchIP");
            new Thread(() =>
            {
                try
                {
                    using var udp = new UdpClient(AddressFamily.InterNetwork) { EnableBroadcast = true };
                    var data = Encoding.UTF8.GetBytes(LiDarCmd.Uuid);
                    udp.Send(data, data.Length, new IPEndPoint(IPAddress.Parse(ip), LiDarCmd.Port));
                    var end = Environment.TickCount64 + LiDarCmd.Timeout;
                    for (long left; (left = end - Environment.TickCount64) > 0 && id == run;)
                    {
                        udp.Client.ReceiveTimeout = (int)left;
                        var from = new IPEndPoint(IPAddress.Any, 0);
                        var reply = Encoding.UTF8.GetString(udp.Receive(ref from));
                        // Bind is the local address that reaches the scanner; connecting a UDP
                        // socket sends nothing.
                        using var route = new UdpClient(AddressFamily.InterNetwork);
                        route.Connect(from);
                        if (id != run) return;
                        NewLiDar?.Invoke(this, new NetInfo(LiDarCmd.Field(reply, "Model"), LiDarCmd.Field(reply, "ModelID").ToInt(0))
                        {
                            IP = from.Address.ToString(),
                            Bind = ((IPEndPoint)route.Client.LocalEndPoint).Address.ToString(),
                            Host = LiDarCmd.Field(reply, "Host"),
                            SerialNo = LiDarCmd.Field(reply, "SerialNo"),
                            PartNo = LiDarCmd.Field(reply, "PartNo"),
                            SoftVer = LiDarCmd.Field(reply, "SoftVer")
                        });
                    }
                }
                catch (SocketException)
                {
                    // The wait is over, or the port is closed.
                }
                catch (Exception ex)
                {
                    // A bad SearchIP, or a handler that failed.
                    ex.ToError("SearchLiDar:");
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>Stops the search; may come more than once and be followed by <see cref="Start"/>.</summary>
        public void Dispose()
        {
            Interlocked.Increment(ref run);
        }
    }
}
