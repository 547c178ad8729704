/*
 * Platform contract with one call that shows a toast message.
 */
namespace OBVELIX.Interface
{
    public interface ICommonWidget
    {
        void Toast(string message);
    }
}
