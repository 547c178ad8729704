/*
 * Declares a pair of calls that turn screen sleep off and back on.
 */
namespace OBVELIX.Interface
{
    public interface ISleepScreen
    {
        void SleepDisabled();
        void SleepEnabled();
    }
}
