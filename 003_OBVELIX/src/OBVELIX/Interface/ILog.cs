/*
 * Platform log sink; Log passes each prefixed line here when one is registered.
 */
namespace OBVELIX.Interface
{
    public interface ILog
    {
        void dbgOutput(string msg);
    }
}
