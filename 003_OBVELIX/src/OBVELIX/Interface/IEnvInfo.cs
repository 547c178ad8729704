/*
 * Platform contract reporting the font scale and a major version number.
 */
namespace OBVELIX.Interface
{
    public interface IEnvInfo
    {
        float getFontScale();
        int GetMajorVersion();
    }
}
