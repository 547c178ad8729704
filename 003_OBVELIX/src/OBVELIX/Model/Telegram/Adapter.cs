/*
 * Sends request frames over UDP and matches each reply to its request by sid. Every request is put
 * in a shared static pending list before it is sent. A background task then waits for the reply,
 * resends the request, or gives up and passes null to the handler. Replies come from one lazily
 * created socket, read by a single receive loop, or come from the demo layer. All of them go
 * through MessageReceived, which removes the request from the list under the same lock, so each
 * handler runs once. The sid counter, socket and pending list are static, so all instances share
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using OBVELIX.Common;
using OBVELIX.Controller;
using OBVELIX.DataModel;
using OBVELIX.Model.Demo;

namespace OBVELIX.Model.Telegram
{
    /// <summary>
    /// First-generation (D model) UDP send/receive layer, base of AdapterSender (twin of
    /// C2_Adapter). A request waits for the reply with its sid; after timeoutCount ticks of 100 ms
    /// it is resent up to retryCount times, then its handler gets null. In demo mode the reply
    /// comes from Model/Demo (BaseDemo.SendReceiveProcess) instead of the network.
    /// </summary>
    public class Adapter
    {
        public const int PORT = 3610;
        /// <summary>Stands for the first-generation frame cipher: every byte XOR this key.</summary>
        public const byte XOR_KEY = 0xA5;

        /// <summary>The saved pairing record itself (AppController.SavedData.Pairing).</summary>
        public static ConnectSettingData.PairingData Pairing
        {
            // Read on every access, so a changed pairing record takes effect on the next unicast
            // Transmit.
            get { return AppController.GetInstance().SavedData.Pairing; }
        }

        // 本機実機のMACアドレス（16進）
        protected static string[] myMacAddress
        {
            // When the network info has no MAC, a fixed fallback string is split instead, so
            // callers always get an array.
            get { return (WifiConnect.GetInstance().getNetworkInfo().MacAddress ?? "00:00:00:00:00:00").Split(':'); }
        }
        // 本機実機のIPアドレス（10進）
        protected static string[] myIpAddress
        {
            get { return (WifiConnect.GetInstance().getNetworkInfo().IpAddress ?? "0.0.0.0").Split('.'); }
        }
        // ペアリング済みか
        protected static bool pairingStatus
        {
            get { return Pairing.Complete; }
        }

        /// <summary>
        /// Shared by all instances and threads; only changed through Interlocked.Increment.
        /// </summary>
        private static int sid = 0;
        /// <summary>
        /// Created on the first real (non-demo) transmission by getClient; it sends every frame and
        /// receives every reply.
        /// </summary>
        private static UdpClient client = null;
        /// <summary>
        /// Requests still waiting for a reply; its lock also guards creation of client.
        /// </summary>
        private static readonly List<SendData> pending = new List<SendData>();

        protected byte[] getSid()
        {
            // Keeps the low 16 bits, big-endian: counter 0x1234 gives { 0x12, 0x34 }, and 65536
            // wraps to { 0x00, 0x00 }.
            int v = System.Threading.Interlocked.Increment(ref sid) & 0xFFFF;
            return new byte[] { (byte)(v >> 8), (byte)v };
        }

        public static byte[] encryptionXOR(byte[] data)
        {
            // XOR undoes itself, so this one method both encodes outgoing frames and decodes
            // received ones; it returns a new array.
            return data.Select(b => (byte)(b ^ XOR_KEY)).ToArray();
        }

        protected void SendAdapter(TelegramDefine.TelegramType TType, int timeoutCount, int retryCount, byte[] sendSid, byte[] bytes, ResponseHandler handler)
        {
            // Cast type 0: unicast to the paired adapter's address.
            Send(TType, 0, timeoutCount, retryCount, sendSid, bytes, handler);
        }

        protected void SendAdapterMulticast(TelegramDefine.TelegramType TType, int timeoutCount, int retryCount, byte[] sendSid, byte[] bytes, ResponseHandler handler)
        {
            // Cast type 1: multicast. Any other value given to SendAdapterReconnect is sent as a
            // broadcast.
            Send(TType, 1, timeoutCount, retryCount, sendSid, bytes, handler);
        }

        protected void SendAdapterReconnect(TelegramDefine.TelegramType TType, int castType, int timeoutCount, int retryCount, byte[] sendSid, byte[] bytes, ResponseHandler handler)
        {
            Send(TType, castType, timeoutCount, retryCount, sendSid, bytes, handler);
        }

        private void Send(TelegramDefine.TelegramType TType, int castType, int timeoutCount, int retryCount, byte[] sendSid, byte[] bytes, ResponseHandler handler)
        {
            SendData sd = new SendData { TType = TType, CastType = castType, Sid = sendSid, Bytes = bytes, Handler = handler };
            lock (pending)
            {
                // Added before the first Transmit so that a fast reply, such as the 100 ms demo
                // reply, already finds its request.
                pending.Add(sd);
            }
            Transmit(sd);
            // Watchdog: timeoutCount 30 and retryCount 0 send once and time out after about 3 s;
            // retryCount 2 sends up to three times, about 9 s in all.
            Task.Run(async () =>
            {
                for (int retry = 0; ; retry++)
                {
                    for (int count = 0; count < timeoutCount; count++)
                    {
                        await Task.Delay(100);
                        if (sd.Received) return;
                    }
                    if (retry >= retryCount) break;
                    Log.dlog("[Adapter][Send][Retry] sid=" + Util.convertHexString(sendSid));
                    Transmit(sd);
                }
                lock (pending)
                {
                    // Fails when MessageReceived claimed the request after the last check; then
                    // the reply has been handled and no timeout is reported.
                    if (!pending.Remove(sd)) return;
                }
                Log.dlog("[Adapter] TimeOut sid=" + Util.convertHexString(sendSid));
                handler?.Invoke(null);
            });
        }

        private static void Transmit(SendData sd)
        {
            try
            {
                // In demo mode no socket is opened; the demo reply is passed through
                // MessageReceived, so it is matched by sid like a network reply.
                if (AppController.GetInstance().DemoEnable)
                {
                    Task.Run(async () =>
                    {
                        await Task.Delay(100);
                        MessageReceived(BaseDemo.SendReceiveProcess(sd.TType, sd.Bytes), C2_Adapter.DEMO_IP_ADDRESS);
                    });
                    return;
                }
                // Searches go to OBVELIX_SEARCH_ADDRESS when it is set (as C2_Adapter's do).
                string search = Environment.GetEnvironmentVariable("OBVELIX_SEARCH_ADDRESS");
                // The environment override replaces only the multicast and broadcast targets,
                // never the unicast to the paired adapter.
                string address = sd.CastType == 0 ? Pairing.AdapterIpAddress
                    : !string.IsNullOrEmpty(search) ? search : (sd.CastType == 1 ? "224.0.23.0" : IPAddress.Broadcast.ToString());
                getClient().Send(sd.Bytes, sd.Bytes.Length, new IPEndPoint(IPAddress.Parse(address), PORT));
            }
            catch (Exception ex)
            {
                // A failed send is only logged; the watchdog still resends or times out.
                Log.exlog(ex, "[Adapter] Transmit");
            }
        }

        private static UdpClient getClient()
        {
            lock (pending)
            {
                if (client == null)
                {
                    // Port 0 lets the OS choose the local port; replies come back to that port.
                    client = new UdpClient(new IPEndPoint(IPAddress.Any, 0));
                    client.EnableBroadcast = true;
                    // The receive loop is started only here, once, together with the socket.
                    Task.Run(ReceiveLoop);
                }
                return client;
            }
        }

        private static async Task ReceiveLoop()
        {
            while (true)
            {
                try
                {
                    UdpReceiveResult r = await client.ReceiveAsync();
                    MessageReceived(r.Buffer, r.RemoteEndPoint.Address.ToString());
                }
                catch (Exception ex)
                {
                    Log.exlog(ex, "[Adapter] ReceiveLoop");
                    // The pause keeps a socket that keeps failing from spinning the loop.
                    await Task.Delay(100);
                }
            }
        }

        /// <summary>
        /// Decrypts and parses a received frame and hands it to the request with the same sid;
        /// frames that do not parse or match no request are dropped.
        /// </summary>
        public static void MessageReceived(byte[] bytes, string ipAddress)
        {
            // Null input or a frame that fails to parse after decoding is dropped here.
            Packet packet = bytes == null ? null : PacketUtil.SetPacketFormat(encryptionXOR(bytes));
            if (packet == null)
            {
                Log.dlog("[Adapter] MessageReceived invalid frame");
                return;
            }
            packet.ipAddress = ipAddress;
            SendData sd;
            lock (pending)
            {
                sd = pending.Find(a => a.Sid.SequenceEqual(packet.sid));
                if (sd == null)
                {
                    Log.dlog("[Adapter] MessageReceived Sid Unmatch");
                    return;
                }
                pending.Remove(sd);
                // Removal and the flag are set under the same lock as the watchdog's Remove, so
                // only one of them reaches the handler.
                sd.Received = true;
            }
            Log.dlog(true, "[Adapter][Recv]" + Util.convertHexString(encryptionXOR(bytes)));
            // Runs outside the lock, on the receive-loop or demo task thread.
            sd.Handler?.Invoke(packet);
        }

        private class SendData
        {
            public TelegramDefine.TelegramType TType;
            public int CastType;
            public byte[] Sid;
            public byte[] Bytes;
            public ResponseHandler Handler;
            /// <summary>
            /// Volatile because the watchdog task polls this flag while another thread sets it.
            /// </summary>
            public volatile bool Received;
        }
    }
}
