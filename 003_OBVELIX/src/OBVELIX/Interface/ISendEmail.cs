/*
 * Declares opening an email app with recipient, subject, body and path, returning a bool.
 */
namespace OBVELIX.Interface
{
    public interface ISendEmail
    {
        bool OpenEmailApp(string recipient, string subject, string body, string path);
    }
}
