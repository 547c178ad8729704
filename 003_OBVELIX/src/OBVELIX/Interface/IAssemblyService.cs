/*
 * Platform contract that returns the app's version name as a string.
 */
namespace OBVELIX.Interface
{
    public interface IAssemblyService
    {
        string GetVersionName();
    }
}
