// Stand-in for a safety laser scanner: plays one scanner of a chosen model (769 GS, 321 VB,
// 577 VFD) on 127.0.0.1 with the protocol documented in LiDarHelper (LiDarCmd, LiDarBase,
// TftpSession). Every answer is computed from the state below; it sends only to 127.0.0.1.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using LiDarHelper.BinObj.Base;
using LiDarHelper.BinObj.Gs;
using LiDarHelper.BinObj.Vb;
using LiDarHelper.BinObj.Vf;
using LiDarHelper.LiDarObject.Base;
using LiDarHelper.Public;

namespace LiDarDevice
{
    /// <summary>Stand-in for one scanner, listening on 127.0.0.1 until disposed.</summary>
    public sealed class Device : IDisposable
    {
        public const string IP = "127.0.0.1";

        /// <summary>Port part of Host: where the stream goes.</summary>
        public const int StreamPort = 2111;

        public const string BankFile = "SafeAreaBank.bin";

        private const string Ok = "{\"Msg\":\"OK\"}", Denied = "{\"Code\":401,\"Msg\":\"Password Error!\"}";

        /// <summary>Field of view (0.01°), angle step (0.01°) and the half sizes (m) of the room it sees.</summary>
        private const int StartAng = 4500, EndAng = 31500, Step = 50;
        private const double RoomX = 3.0, RoomY = 2.0;

        private readonly object gate = new object();
        private readonly UdpClient cmd, tftp, stream;
        private readonly HttpListener web = new HttpListener();
        private volatile bool running = true;
        private uint packetNo;

        public Device(int modelId)
        {
            ModelId = modelId;
            Model = modelId switch
            {
                769 => "GS1-5",
                321 => "VB1-20",
                577 => "VFD1-10",
                _ => throw new ArgumentException("Model 769, 321 or 577")
            };
            SerialNo = $"SN{modelId:X4}0001";
            Output = (ushort)(modelId == 321 ? 0x0E : 0x07);
            Reset(true);
            cmd = new UdpClient(new IPEndPoint(IPAddress.Loopback, LiDarCmd.Port));
            tftp = new UdpClient(new IPEndPoint(IPAddress.Loopback, BinPort));
            stream = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            web.Prefixes.Add($"http://{IP}:80/");
            web.Start();
            foreach (var loop in new ThreadStart[] { CommandLoop, TftpLoop, WebLoop, StreamLoop })
                new Thread(loop) { IsBackground = true }.Start();
        }

        public int ModelId { get; }
        public string Model { get; }
        public string SerialNo { get; }
        public string PartNo => $"P{ModelId}-01";
        public string SoftVer => "1.0.0";

        /// <summary>TFTP port: the LiDarBase default.</summary>
        public int BinPort => 69;

        /// <summary>"ip:port" the stream goes to; sent only while ip is 127.0.0.1.</summary>
        public string Host { get; private set; }

        /// <summary>The bank image it keeps (SafeAreaBank.bin).</summary>
        public byte[] Image { get; private set; }

        /// <summary>Last firmware file written, by name.</summary>
        public string FirmwareName { get; private set; }
        public byte[] Firmware { get; private set; }

        /// <summary>Upper-case MD5 hex of the password; "" when none is set.</summary>
        public string PasswordMd5 { get; private set; }

        /// <summary>Key of the last /ResetPwdRequest.</summary>
        public string ResetKey { get; private set; }

        /// <summary>Active bank, output bits (all areas free at start) and speed.</summary>
        public ushort Bank { get; set; }
        public ushort Output { get; set; }
        public int Rpm => 600;

        public static string Md5(string text) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text)));

        /// <summary>Default Host; with factory also no password and a new image.</summary>
        private void Reset(bool factory)
        {
            Host = $"{IP}:{StreamPort}";
            if (!factory) return;
            PasswordMd5 = "";
            Image = (ModelId switch { 769 => new GsFlash(), 321 => (FlashObj)new VbFlash(), _ => new VfdFlash() }).GetBytes();
        }

        /// <summary>The answer to a command of LiDarCmd; null for an unknown one.</summary>
        private byte[] Answer(string command)
        {
            var words = command.Split(' ');
            string text;
            lock (gate)
            {
                switch (command)
                {
                    case LiDarCmd.Uuid:
                        text = $"Model:{Model}\r\nModelID:{ModelId}\r\nSerialNo:{SerialNo}\r\nPartNo:{PartNo}\r\nSoftVer:{SoftVer}\r\nHost:{Host}";
                        break;
                    case LiDarCmd.Zone:
                        return Packet();
                    case "FactoryReset":
                    case "Net Config Recovery":
                        Reset(command == "FactoryReset");
                        text = Ok;
                        break;
                    default:
                        if (words[0] == "login")
                            text = PasswordMd5 == "" ? "" : Md5(command.Substring(5).TrimStart()) == PasswordMd5 ? Ok : Denied;
                        else if (words[0] == "setpwd" && words.Length == 3 && (PasswordMd5 == "" || Md5(words[1]) == PasswordMd5))
                        {
                            PasswordMd5 = Md5(words[2]);
                            text = Ok;
                        }
                        else if (words[0] == "setpwd") text = Denied;
                        else return null;
                        break;
                }
            }
            return Encoding.UTF8.GetBytes(text);
        }

        /// <summary>One stream packet (layout in LiDarBase): the room's walls seen over the field of view.</summary>
        public byte[] Packet()
        {
            using var data = new MemoryStream();
            using var writer = new BinaryWriter(data);
            writer.Write(LiDarBase.Sync);
            writer.Write((ushort)ModelId);
            writer.Write(packetNo++);
            writer.Write((ushort)StartAng);
            writer.Write((ushort)EndAng);
            writer.Write(Bank);
            writer.Write(Output);
            writer.Write(0L);
            writer.Write((ushort)(Rpm | 0x8000));
            writer.Write((ushort)((EndAng - StartAng) / Step + 1));
            for (var angle = StartAng; angle <= EndAng; angle += Step)
            {
                var rad = angle / 100.0 * Math.PI / 180;
                writer.Write((ushort)angle);
                writer.Write((ushort)(Math.Min(RoomX / Math.Abs(Math.Cos(rad)), RoomY / Math.Abs(Math.Sin(rad))) * 1000));
            }
            writer.Flush();
            return data.ToArray();
        }

        private void CommandLoop()
        {
            var from = new IPEndPoint(IPAddress.Any, 0);
            while (running)
            {
                try
                {
                    var answer = Answer(Encoding.UTF8.GetString(cmd.Receive(ref from)));
                    if (answer != null) cmd.Send(answer, answer.Length, from);
                }
                catch (Exception)
                {
                    // Closed by Dispose, or a reset from a client that left.
                }
            }
        }

        private void StreamLoop()
        {
            while (running)
            {
                Thread.Sleep(60000 / Rpm);
                var host = Host.Split(':');
                try
                {
                    if (host[0] == IP) stream.Send(Packet(), new IPEndPoint(IPAddress.Loopback, int.Parse(host[1])));
                }
                catch (Exception)
                {
                    // Closed by Dispose.
                }
            }
        }

        private void WebLoop()
        {
            while (running)
            {
                HttpListenerContext context;
                try
                {
                    context = web.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                var query = context.Request.QueryString;
                object answer;
                lock (gate)
                {
                    switch (context.Request.Url.AbsolutePath)
                    {
                        case "/SetNetConfig" when IPAddress.TryParse(query["HostIP"], out _):
                            Host = $"{query["HostIP"]}:{StreamPort}";
                            answer = new { Code = 200, ErrMsg = "" };
                            break;
                        case "/ResetPwdRequest":
                            ResetKey = Convert.ToHexString(RandomNumberGenerator.GetBytes(4));
                            answer = new { Code = 200, ErrMsg = "", Key = ResetKey };
                            break;
                        case "/ResetPassword" when ResetKey != null && query["verify"] == Md5(ResetKey):
                            PasswordMd5 = (query["new"] ?? "").ToUpperInvariant();
                            answer = new { Code = 200, ErrMsg = "" };
                            break;
                        case "/ResetPassword":
                            answer = new { Code = 403, ErrMsg = "Verify Error" };
                            break;
                        default:
                            answer = new { Code = 400, ErrMsg = "Bad request" };
                            break;
                    }
                }
                try
                {
                    var body = JsonSerializer.SerializeToUtf8Bytes(answer);
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(body);
                    context.Response.Close();
                }
                catch (Exception)
                {
                    // The client left.
                }
            }
        }

        private void TftpLoop()
        {
            var from = new IPEndPoint(IPAddress.Any, 0);
            while (running)
            {
                try
                {
                    var request = tftp.Receive(ref from);
                    var client = from;
                    new Thread(() => Serve(request, client)) { IsBackground = true }.Start();
                }
                catch (Exception)
                {
                    // Closed by Dispose.
                }
            }
        }

        /// <summary>One TFTP transfer (RFC 1350, 512-byte blocks, options ignored) from its own port.</summary>
        private void Serve(byte[] request, IPEndPoint client)
        {
            using var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            udp.Client.ReceiveTimeout = 5000;
            try
            {
                // The mode after the name is never read, so every transfer is raw bytes, unlike
                // TFTP's netascii mode, which converts line ends.
                var name = Encoding.UTF8.GetString(request, 2, request.Length - 2).Split('\0')[0];
                if (request[1] == 1 && name == BankFile)
                {
                    var data = Image;
                    var sent = 0;
                    ushort block = 0;
                    int length;
                    do
                    {
                        length = Math.Min(512, data.Length - sent);
                        var packet = Tftp(3, ++block, new byte[length]);
                        Array.Copy(data, sent, packet, 4, length);
                        udp.Send(packet, client);
                        // Unlike TFTP, which resends the last block on a timeout, no block is sent
                        // again. A lost acknowledgment means five silent seconds, then the receive
                        // throws and the transfer is dropped.
                        while (!IsTftp(Receive(udp, client), 4, block))
                        {
                        }
                        sent += length;
                    }
                    while (length == 512);
                }
                else if (request[1] == 2 && name != "SAfalse.sa")
                {
                    var data = new MemoryStream();
                    ushort block = 0;
                    var length = 512;
                    while (true)
                    {
                        udp.Send(Tftp(4, block, Array.Empty<byte>()), client);
                        if (length < 512) break;
                        var packet = Receive(udp, client);
                        if (!IsTftp(packet, 3, (ushort)(block + 1))) continue;
                        data.Write(packet, 4, length = packet.Length - 4);
                        block++;
                    }
                    lock (gate)
                    {
                        if (name == BankFile || name.StartsWith("SA") && name.EndsWith(".sa")) Image = data.ToArray();
                        else (FirmwareName, Firmware) = (name, data.ToArray());
                    }
                }
                else if (request[1] == 2)
                    udp.Send(Tftp(5, 7, Encoding.UTF8.GetBytes("Password Error!\0")), client);
                else
                    udp.Send(Tftp(5, 1, Encoding.UTF8.GetBytes("File not found\0")), client);
            }
            catch (Exception)
            {
                // The client went silent or sent a bad request: the transfer is dropped.
            }
        }

        private static byte[] Receive(UdpClient udp, IPEndPoint client)
        {
            var from = new IPEndPoint(IPAddress.Any, 0);
            var packet = udp.Receive(ref from);
            return from.Equals(client) ? packet : Array.Empty<byte>();
        }

        private static bool IsTftp(byte[] packet, byte op, ushort number) =>
            packet.Length >= 4 && packet[1] == op && (packet[2] << 8 | packet[3]) == number;

        /// <summary>A TFTP packet: opcode, number (block or error code) and the bytes after them.</summary>
        private static byte[] Tftp(byte op, ushort number, byte[] tail)
        {
            var packet = new byte[4 + tail.Length];
            packet[1] = op;
            packet[2] = (byte)(number >> 8);
            packet[3] = (byte)number;
            tail.CopyTo(packet, 4);
            return packet;
        }

        public void Dispose()
        {
            running = false;
            cmd.Dispose();
            tftp.Dispose();
            stream.Dispose();
            web.Close();
        }
    }
}
