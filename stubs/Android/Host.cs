// Stand-in for Android itself, the launcher: it reads the head's manifest attributes, constructs
// the [Application] class, starts the MainLauncher activity and the activities it starts, drives
// their lifecycle on the main Looper, delivers broadcasts, and records intents for other apps.
// As the plainest renderer it prints the visible texts of the current page (Screen), and fires
// what a touch on an element fires (Tap); Run reads tap/type/pick/back/home/open/show/wifi/quit
// from the console.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Runtime
{
    public static partial class Host
    {
        static readonly List<Activity> stack = new List<Activity>();
        static readonly List<(BroadcastReceiver receiver, IntentFilter filter)> receivers = new List<(BroadcastReceiver, IntentFilter)>();
        static readonly ManualResetEventSlim closed = new ManualResetEventSlim();
        static Assembly head;
        static string layout;

        public static string PackageName { get; private set; } = "";
        public static string VersionName { get; private set; } = "";
        /// <summary>The activity on top, the one the user sees.</summary>
        public static Activity CurrentActivity { get { lock (stack) return stack.LastOrDefault(); } }
        internal static int VisibleCount;

        /// <summary>Starts the app in the head assembly as Android would (once a process), and returns once it runs.</summary>
        public static void Launch(Assembly headAssembly)
        {
            if (head != null) return;
            head = headAssembly;
            ReadManifest();
            StandIn.Install();
            Looper.MainLooper.Invoke(() =>
            {
                var appType = head.GetTypes().Single(t => t.GetCustomAttribute<ApplicationAttribute>() != null);
                var app = (Application)Activator.CreateInstance(appType, IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
                app.OnCreate();
                Start(head.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true));
            });
        }

        /// <summary>Package and version come from the manifest that ships beside the head.</summary>
        static void ReadManifest()
        {
            string path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(head.Location), "AndroidManifest.xml");
            var root = System.Xml.Linq.XDocument.Load(path).Root;
            System.Xml.Linq.XNamespace android = "http://schemas.android.com/apk/res/android";
            PackageName = (string)root.Attribute("package");
            VersionName = (string)root.Attribute(android + "versionName");
        }

        internal static void StartActivity(Intent intent)
        {
            if (intent.Component != null) Looper.MainLooper.Post(() => Start(intent.Component));
            else StandIn.Record("intent " + intent);
        }

        static void Start(Type type)
        {
            var previous = CurrentActivity;
            previous?.PerformPause();
            var activity = (Activity)Activator.CreateInstance(type);
            activity.PerformAttach(Application.Context);
            lock (stack) stack.Add(activity);
            layout = null;
            activity.PerformCreate();
            activity.PerformStart();
            VisibleCount++;
            activity.PerformResume();
            if (previous != null)
            {
                VisibleCount--;
                previous.PerformStop();
                if (type != previous.GetType() && previous.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                    Destroy(previous);
            }
            ShowLater();
        }

        internal static void Finish(Activity activity) => Looper.MainLooper.Post(() =>
        {
            if (!stack.Contains(activity)) return;
            if (activity == CurrentActivity)
            {
                activity.PerformPause();
                lock (stack) stack.Remove(activity);
                var below = CurrentActivity;
                if (below != null)
                {
                    below.PerformRestart();
                    below.PerformStart();
                    VisibleCount++;
                    below.PerformResume();
                }
                VisibleCount--;
                activity.PerformStop();
            }
            Destroy(activity);
            ShowLater();
        });

        static void Destroy(Activity activity)
        {
            lock (stack) stack.Remove(activity);
            activity.PerformDestroy();
            if (stack.Count == 0)
            {
                Console.WriteLine("(the app has closed)");
                closed.Set();
            }
        }

        internal static void SetContentView(Activity activity, int layoutResID)
        {
            var names = head.GetTypes().First(t => t.Name == "Layout" && t.DeclaringType?.Name == "Resource");
            layout = names.GetFields().FirstOrDefault(f => f.IsLiteral && (int)f.GetRawConstantValue() == layoutResID)?.Name ?? layoutResID.ToString();
        }

        internal static void RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) { lock (receivers) receivers.Add((receiver, filter)); }
        internal static void UnregisterReceiver(BroadcastReceiver receiver) { lock (receivers) receivers.RemoveAll(r => r.receiver == receiver); }

        /// <summary>Delivers the intent on the main thread to every receiver registered for its action.</summary>
        internal static void Broadcast(Intent intent) => Looper.MainLooper.Post(() =>
        {
            List<BroadcastReceiver> targets;
            lock (receivers) targets = receivers.Where(r => r.filter.Action == intent.Action).Select(r => r.receiver).ToList();
            foreach (var receiver in targets) receiver.OnReceive(Application.Context, intent);
        });

        static void ShowLater() => Looper.MainLooper.Post(() => Console.Write(Screen()), 300);

        /// <summary>The home key sends the app to the background (pause, stop); the launcher icon brings it back.</summary>
        public static void Home(bool leave) => Looper.MainLooper.Invoke(() =>
        {
            var top = CurrentActivity;
            if (top == null || leave == (VisibleCount == 0)) return;
            if (leave)
            {
                top.PerformPause();
                VisibleCount--;
                top.PerformStop();
            }
            else
            {
                top.PerformRestart();
                top.PerformStart();
                VisibleCount++;
                top.PerformResume();
            }
        });

        /// <summary>Handles the user's back key.</summary>
        public static void Back() => Looper.MainLooper.Invoke(() => CurrentActivity?.OnBackPressed());

        /// <summary>The console: tap TEXT|NAME, type NAME TEXT, back, home (to the background), open (back again), show, wifi on|off, quit.</summary>
        public static void Run()
        {
            var input = new Thread(() =>
            {
                // The raw stream, not Console.ReadLine, whose wait can hold up console writes of
                // other threads (the main thread's logs) under dotnet run.
                var stdin = new System.IO.StreamReader(Console.OpenStandardInput());
                string line;
                while ((line = stdin.ReadLine()) != null)
                {
                    line = line.Trim();
                    string arg = line.Contains(' ') ? line.Substring(line.IndexOf(' ') + 1).Trim() : "";
                    try
                    {
                        switch (line.Split(' ')[0])
                        {
                            case "": continue;
                            case "quit": closed.Set(); return;
                            case "show": break;
                            case "back": Back(); break;
                            case "home": Home(true); break;
                            case "open": Home(false); break;
                            case "tap": if (!Tap(arg)) Console.WriteLine("nothing to tap: " + arg); break;
                            case "type": if (!Type(arg.Split(' ')[0], arg.Substring(arg.Split(' ')[0].Length).Trim())) Console.WriteLine("nothing to type in: " + arg); break;
                            case "pick": if (Pick(arg) is string found) Console.WriteLine("nothing to pick: " + arg + "\n" + found); break;
                            case "wifi": Android.Net.Wifi.WifiManager.SetConnected(arg == "on"); break;
                            default: Console.WriteLine("commands: tap <text or name>, type <entry name> <text>, pick <shown item> <item>, back, home, open, show, wifi on|off, quit"); continue;
                        }
                    }
                    catch (Exception e) { Console.WriteLine(e.InnerException?.Message ?? e.Message); }
                    Thread.Sleep(300);
                    Console.Write(Looper.MainLooper.Invoke(Screen));
                }
            }) { IsBackground = true };
            input.Start();
            closed.Wait();
        }

        public static int Main(Assembly headAssembly)
        {
            Launch(headAssembly);
            Run();
            return 0;
        }
    }
}
