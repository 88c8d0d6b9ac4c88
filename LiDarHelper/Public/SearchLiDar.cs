using System;
using System.Net;
using System.Threading;
using LiDarHelper.Public.Function;

namespace LiDarHelper.Public
{
    /// <summary>
    /// Finds the scanner at the address of the ini key SearchIP (never a broadcast): sends it
    /// <see cref="LiDarCmd.Uuid"/> and raises <see cref="NewLiDar"/> off the UI thread once when it
    /// answers.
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
                    var reply = LiDarCmd.Send(LiDarCmd.Uuid, new IPEndPoint(IPAddress.Parse(ip), LiDarCmd.Port), out var bind);
                    if (reply == "" || id != run) return;
                    NewLiDar?.Invoke(this, new NetInfo(LiDarCmd.Field(reply, "Model"), LiDarCmd.Field(reply, "ModelID").ToInt(0))
                    {
                        IP = ip,
                        Bind = bind,
                        Host = LiDarCmd.Field(reply, "Host"),
                        SerialNo = LiDarCmd.Field(reply, "SerialNo"),
                        PartNo = LiDarCmd.Field(reply, "PartNo"),
                        SoftVer = LiDarCmd.Field(reply, "SoftVer")
                    });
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
