/*
 * Builds the .NET MAUI app with App as its root; nothing else is registered here.
 */
using OBVELIX.Controller;

namespace OBVELIX
{
    public static class MauiProgram
    {
        public static MauiApp CreateMauiApp()
        {
            MauiAppBuilder builder = MauiApp.CreateBuilder();
            builder.UseMauiApp<App>();
            return builder.Build();
        }
    }
}
