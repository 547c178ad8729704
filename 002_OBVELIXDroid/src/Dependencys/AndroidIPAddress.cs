/*
 * Reports whether a string parses as an IPv4 address; IPv6 text parses but fails the family check.
 */
using System.Net;
using OBVELIX.Interface;

namespace OBVELIX.Droid.Dependencys
{
    public class AndroidIPAddress : IIPAddress
    {
        public bool CheckIPV4(string input)
        {
            return IPAddress.TryParse(input, out var address)
                && address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork;
        }
    }
}
