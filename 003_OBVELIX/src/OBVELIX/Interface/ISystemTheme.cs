/*
 * Declares reading the operating system theme as either Light or Dark.
 */
namespace OBVELIX.Interface
{
    public enum Theme
    {
        Light,
        Dark,
    }

    public interface ISystemTheme
    {
        Theme GetOperatingSystemTheme();
    }
}
