/*
 * Declares opening a Uri in a web browser.
 */
using System;

namespace OBVELIX.Interface
{
    public interface IWebBrowserService
    {
        void Open(Uri uri);
    }
}
