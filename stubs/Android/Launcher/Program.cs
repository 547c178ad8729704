// Stand-in for the phone's launcher icon: starts the head's app through the Android stand-in's
// host, then reads tap/type/pick/back/home/open/show/wifi/quit from the console.
static class Program
{
    static int Main() => Android.Runtime.Host.Main(typeof(OBVELIX.Droid.MainApplication).Assembly);
}
