using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace LiDarHelper.Public
{
    /// <summary>
    /// Commands to a scanner. The scanner protocol, defined here once (the stand-in
    /// stubs/LiDarDevice plays it):
    /// <list type="bullet">
    /// <item>Commands: UDP port <see cref="Port"/>. A command is one datagram of UTF-8 text; the
    /// scanner answers with one datagram to the sender. The text travels as it is (the name
    /// SendCrptyStr is the callers'). No answer within <see cref="Timeout"/> ms reads as "".</item>
    /// <item><c>get uuid</c>: the scanner's description, lines "Key:Value" joined by "\r\n": Model,
    /// ModelID (decimal), SerialNo, PartNo, SoftVer, Host ("ip:port" its stream goes to).
    /// <see cref="SearchLiDar"/> finds scanners with this command.</item>
    /// <item><c>login &lt;password&gt;</c>: "" when no password is set, {"Msg":"OK"} when right,
    /// {"Code":401,"Msg":"Password Error!"} when wrong.</item>
    /// <item><c>setpwd &lt;old&gt; &lt;new&gt;</c>: {"Msg":"OK"} and the password changes (old right or
    /// none set); else the 401 answer. The scanner keeps the upper-case MD5 hex of the password.</item>
    /// <item><c>FactoryReset</c>: {"Msg":"OK"}; clears password and image and restores the default
    /// Host. <c>Net Config Recovery</c>: {"Msg":"OK"}; restores the default Host.</item>
    /// <item><c>get zone</c>: answered with one stream packet (layout in LiDarBase) to the sender.</item>
    /// <item>Web, port 80, GET: <c>/SetNetConfig?HostIP=ip</c> sets Host to "ip:&lt;stream port&gt;";
    /// <c>/ResetPwdRequest?user=0</c> gives {"Code":200,"ErrMsg":"","Key":"&lt;key&gt;"};
    /// <c>/ResetPassword?verify=V&amp;new=M</c> sets the password MD5 to M when V is the upper-case MD5
    /// hex of the key's UTF-8 bytes ({"Code":200,"ErrMsg":""}), else {"Code":403,"ErrMsg":"Verify Error"}.</item>
    /// <item>Images and firmware: TFTP on the model's BinPort (see TftpSession). "SafeAreaBank.bin"
    /// is read and written; "SA&lt;result&gt;.sa" is written for GS and "SAfalse.sa" refused with
    /// error 7; any other written file is kept as firmware.</item>
    /// </list>
    /// </summary>
    public static class LiDarCmd
    {
        public const int Port = 13700;
        public const string Uuid = "get uuid";
        public const string Zone = "get zone";

        /// <summary>Wait for an answer, in milliseconds.</summary>
        public const int Timeout = 1000;

        /// <summary>Sends command to the scanner at ip; its answer, or "" when none comes.</summary>
        public static string SendCrptyStr(string command, string ip)
        {
            return Send(command, new IPEndPoint(IPAddress.Parse(ip), Port));
        }

        /// <summary>The serial number the scanner at ep reports, or null when nothing answers.</summary>
        public static QueryNet QueryNet(IPEndPoint ep)
        {
            var sn = Field(Send(Uuid, ep), "SerialNo");
            return sn == null ? null : new QueryNet { SerialNo = sn };
        }

        /// <summary>Sends command to ep; its answer, or "" when none comes.</summary>
        internal static string Send(string command, IPEndPoint ep)
        {
            using var udp = new UdpClient(ep.AddressFamily);
            try
            {
                udp.Client.ReceiveTimeout = Timeout;
                udp.Connect(ep);
                var data = Encoding.UTF8.GetBytes(command);
                udp.Send(data, data.Length);
                var from = new IPEndPoint(IPAddress.Any, 0);
                return Encoding.UTF8.GetString(udp.Receive(ref from));
            }
            catch (SocketException)
            {
                // Timeout, or the port is closed.
                return "";
            }
        }

        /// <summary>The value of the "key:value" line of a description, or null.</summary>
        internal static string Field(string reply, string key)
        {
            return reply.Split("\r\n").Where(line => line.StartsWith(key + ":"))
                .Select(line => line.Substring(key.Length + 1)).FirstOrDefault();
        }
    }
}
