// Stand-in for a first-generation (D model) unit behind its communication adapter, on UDP port
// 3610. It binds OBVELIX_UNIT_ADDRESS (default 127.0.0.2):3610 with ReuseAddress and answers each
// frame to its sender from the D-model unit state of the app's demo (Model/Demo: status and
// charge/discharge state machine, unit settings, clock, pairing delete).
// Console: any line prints the unit's clock and V2H state.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using OBVELIX.Model.Demo;
using OBVELIX.Model.Telegram;
using static OBVELIX.Model.Telegram.TelegramDefine;

namespace DModelUnit
{
    public static class Program
    {
        public static void Main()
        {
            UdpClient socket = Start();
            Console.WriteLine("D-model unit on " + socket.Client.LocalEndPoint);
            while (Console.ReadLine() != null)
            {
                Console.WriteLine("clock " + StatusDemo.McuTime.ToString("yyyy/MM/dd HH:mm"));
            }
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Binds the unit's socket (address: argument, else OBVELIX_UNIT_ADDRESS, else 127.0.0.2)
        /// and answers on a background thread.
        /// </summary>
        public static UdpClient Start(string address = null)
        {
            address ??= Environment.GetEnvironmentVariable("OBVELIX_UNIT_ADDRESS");
            UdpClient socket = new UdpClient();
            socket.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            socket.Client.Bind(new IPEndPoint(IPAddress.Parse(string.IsNullOrEmpty(address) ? "127.0.0.2" : address), 3610));
            new Thread(() =>
            {
                while (true)
                {
                    IPEndPoint sender = new IPEndPoint(IPAddress.Any, 0);
                    byte[] request;
                    try
                    {
                        request = socket.Receive(ref sender);
                    }
                    catch (ObjectDisposedException)
                    {
                        return;
                    }
                    catch (SocketException)
                    {
                        continue;
                    }
                    Packet packet = PacketUtil.SetPacketFormat(Adapter.encryptionXOR(request));
                    byte[] reply = packet == null ? null : BaseDemo.SendReceiveProcess(TypeOf(packet), request);
                    Console.WriteLine(sender + " " + BitConverter.ToString(request) + (reply == null ? " (no answer)" : ""));
                    if (reply != null)
                    {
                        socket.Send(reply, reply.Length, sender);
                    }
                }
            }) { IsBackground = true }.Start();
            return socket;
        }

        /// <summary>
        /// The request a frame carries, from its command and the properties it names (the telegram
        /// type is the app's label and is not sent).
        /// </summary>
        private static TelegramType TypeOf(Packet p)
        {
            bool has(byte pid) => p.cmdList.Exists(c => c.pid == pid);
            switch (p.cmd)
            {
                case CMD_01:
                    return TelegramType.TType_CMD01_searchAdapter;
                case CMD_21:
                    if (has(PID_25)) return TelegramType.TType_CMD21_StatusUpdate;
                    if (has(PID_21)) return TelegramType.TType_CMD21_UnitSettingUpdate;
                    if (has(PID_10) && has(PID_28)) return TelegramType.TType_CMD21_TimeUpdate;
                    return TelegramType.TType_CMD21_DefaultUpdate;
                case CMD_31:
                    if (has(PID_26)) return TelegramType.TType_CMD31_SendModeChange;
                    if (has(PID_21) || has(PID_22) || has(PID_23) || has(PID_24)) return TelegramType.TType_CMD31_SendChangeTimer;
                    if (has(PID_12) || has(PID_13)) return TelegramType.TType_CMD31_SendUpperLowerSOC;
                    if (has(PID_2D)) return TelegramType.TType_CMD31_SendECHONET;
                    if (has(PID_14)) return TelegramType.TType_CMD31_SendCurrentValue;
                    if (has(PID_10)) return TelegramType.TType_CMD31_SendChangeClock;
                    return TelegramType.TType_CMD31_SendToggleValue;
                case CMD_F1:
                    return TelegramType.TType_CMDF1_SendPairingDelete;
                case CMD_F4:
                    return TelegramType.TType_CMDF4_SendGetStatus;
                default:
                    return TelegramType.TType_CMD_UNKNOWN;
            }
        }
    }
}
