// Stand-in for the V2H charger unit (ECHONET Lite object 02 7E 01) on UDP port 3610.
// It binds OBVELIX_UNIT_ADDRESS (default 127.0.0.2):3610 with ReuseAddress, so it can share the
// port with the app bound to 0.0.0.0:3610 on the same machine, and answers each request to its
// sender from its own state (DemoPackets: settings, charge/discharge, SOC, clock, history).
// Console: "clock +10" / "clock -10" moves the unit's clock by minutes; any line prints the clock.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using OBVELIX.Model.Telegram;

namespace V2HUnit
{
    public static class Program
    {
        public static void Main()
        {
            UdpClient socket = Start();
            Console.WriteLine("V2H unit on " + socket.Client.LocalEndPoint);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 2 && words[0] == "clock" && int.TryParse(words[1], out int minutes))
                {
                    DemoPackets.GetInstance().ClockOffset += TimeSpan.FromMinutes(minutes);
                }
                Console.WriteLine("clock " + DemoPackets.GetInstance().UnitClock.ToString("yyyy/MM/dd HH:mm:ss"));
            }
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Binds the unit's socket and answers on a background thread.
        /// </summary>
        public static UdpClient Start()
        {
            string address = Environment.GetEnvironmentVariable("OBVELIX_UNIT_ADDRESS");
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
                    byte[] reply = DemoPackets.GetInstance().SendReceiveProcess(default, request);
                    Console.WriteLine(sender + " " + BitConverter.ToString(request) + (reply == null ? " (no answer)" : ""));
                    if (reply != null)
                    {
                        socket.Send(reply, reply.Length, sender);
                    }
                }
            }) { IsBackground = true }.Start();
            return socket;
        }
    }
}
