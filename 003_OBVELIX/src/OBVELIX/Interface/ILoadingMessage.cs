/*
 * Platform contract to show or hide a loading message and report its visibility.
 */
namespace OBVELIX.Interface
{
    public interface ILoadingMessage
    {
        void Show(string message);
        void Hide();
        bool IsShow { get; }
    }
}
