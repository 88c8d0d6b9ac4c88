using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace LiDarHelper.Public.Net.TFTP
{
    public delegate void TransferringHandler(long transferred, long total);

    public delegate void TransferFailedHandler(int code, string message);

    public delegate void TransferFinishedHandler();

    /// <summary>
    /// TFTP client (RFC 1350, octet mode). Put and Get block until the transfer ends and raise the
    /// events on the calling thread. A failure raises TransferFailed with the code and message of
    /// the server's error packet, or with code 0 when the server stays silent for
    /// <see cref="Timeout"/> seconds or the session is disposed meanwhile.
    /// Blocks are 512 bytes; the callers' blockSize is not negotiated.
    /// </summary>
    public sealed class TftpSession : IDisposable
    {
        public enum Modes
        {
            Octet
        }

        private const ushort Rrq = 1, Wrq = 2, DataOp = 3, Ack = 4, Error = 5;

        private const int BlockSize = 512;

        private UdpClient udp;
        private volatile bool disposed;

        /// <summary>The server's end of the transfer; its first answer fixes the port.</summary>
        private IPEndPoint peer;
        private bool peerFixed;

        /// <summary>Longest wait for each answer, in seconds.</summary>
        public int Timeout { get; set; } = 5;

        /// <summary>Port the server takes requests on.</summary>
        public int Port { get; set; } = 69;

        /// <summary>Bytes moved so far, and the whole length (0 on Get: not known).</summary>
        public event TransferringHandler Transferring;
        public event TransferFailedHandler TransferFailed;
        public event TransferFinishedHandler TransferFinished;

        /// <summary>Writes data to the server as remoteFile.</summary>
        public void Put(byte[] data, string remoteFile, string host, Modes mode, int blockSize)
        {
            var ok = Run(Wrq, remoteFile, host, () =>
            {
                WaitFor(0);
                var sent = 0;
                ushort block = 0;
                int length;
                do
                {
                    length = Math.Min(BlockSize, data.Length - sent);
                    var packet = Packet(DataOp, ++block, length);
                    Array.Copy(data, sent, packet, 4, length);
                    udp.Send(packet, packet.Length, peer);
                    WaitFor(block);
                    sent += length;
                    Transferring?.Invoke(sent, data.Length);
                }
                while (length == BlockSize);
            });
            if (ok) TransferFinished?.Invoke();
        }

        /// <summary>Reads remoteFile from the server; data is null when the transfer fails.</summary>
        public void Get(out byte[] data, string remoteFile, string host, Modes mode, int blockSize)
        {
            var received = new MemoryStream();
            var ok = Run(Rrq, remoteFile, host, () =>
            {
                ushort block = 1;
                while (true)
                {
                    var packet = Receive();
                    if (Op(packet) != DataOp || Number(packet) != block) continue;
                    received.Write(packet, 4, packet.Length - 4);
                    udp.Send(Packet(Ack, block, 0), 4, peer);
                    Transferring?.Invoke(received.Length, 0);
                    if (packet.Length - 4 < BlockSize) return;
                    block++;
                }
            });
            data = ok ? received.ToArray() : null;
            // Raised once data is set: FrmUpLoad closes on it and its owner then reads the data.
            if (ok) TransferFinished?.Invoke();
        }

        /// <summary>Sends the request and runs transfer; false after TransferFailed was raised.</summary>
        private bool Run(ushort op, string remoteFile, string host, Action transfer)
        {
            try
            {
                udp = new UdpClient();
                udp.Client.ReceiveTimeout = Timeout * 1000;
                // Disposed before the transfer began: the send below fails.
                if (disposed) udp.Dispose();
                peer = new IPEndPoint(IPAddress.Parse(host), Port);
                peerFixed = false;
                var text = Encoding.UTF8.GetBytes(remoteFile + "\0octet\0");
                var request = new byte[2 + text.Length];
                request[1] = (byte)op;
                text.CopyTo(request, 2);
                udp.Send(request, request.Length, peer);
                transfer();
                return true;
            }
            catch (TftpException ex)
            {
                TransferFailed?.Invoke(ex.Code, ex.Message);
            }
            catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException)
            {
                TransferFailed?.Invoke(0, ex.Message);
            }
            return false;
        }

        /// <summary>Receives until the ACK of block.</summary>
        private void WaitFor(ushort block)
        {
            byte[] packet;
            do packet = Receive();
            while (Op(packet) != Ack || Number(packet) != block);
        }

        /// <summary>The next packet of the peer; an error packet throws.</summary>
        private byte[] Receive()
        {
            while (true)
            {
                var from = new IPEndPoint(IPAddress.Any, 0);
                var packet = udp.Receive(ref from);
                if (!peerFixed && from.Address.Equals(peer.Address))
                {
                    peer = from;
                    peerFixed = true;
                }
                if (!from.Equals(peer) || packet.Length < 4) continue;
                if (Op(packet) == Error) throw new TftpException(Number(packet), Encoding.UTF8.GetString(packet, 4, packet.Length - 4).TrimEnd('\0'));
                return packet;
            }
        }

        private static ushort Op(byte[] packet) => (ushort)(packet[0] << 8 | packet[1]);

        private static ushort Number(byte[] packet) => (ushort)(packet[2] << 8 | packet[3]);

        /// <summary>A packet of 4 + length bytes starting with op and number (big-endian).</summary>
        private static byte[] Packet(ushort op, ushort number, int length)
        {
            var packet = new byte[4 + length];
            packet[1] = (byte)op;
            packet[2] = (byte)(number >> 8);
            packet[3] = (byte)number;
            return packet;
        }

        /// <summary>Ends a running transfer (it fails with code 0); may come more than once.</summary>
        public void Dispose()
        {
            disposed = true;
            udp?.Dispose();
        }

        private sealed class TftpException : Exception
        {
            public TftpException(int code, string message) : base(message)
            {
                Code = code;
            }

            public int Code { get; }
        }
    }
}
