/*
 * Platform contract whose CheckIPV4 returns a bool for an input string.
 */
namespace OBVELIX.Interface
{
    public interface IIPAddress
    {
        bool CheckIPV4(string input);
    }
}
