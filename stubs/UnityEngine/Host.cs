// Stand-in for the Unity engine's player loop (no engine runs here). Host loads scenes by name
// through registered builders ([SceneBuilder] methods, which create the objects a scene's scripts
// look up, with blank art), sends the lifecycle messages (Awake/OnEnable on activation, Start
// before the first update, FixedUpdate at a fixed step scaled by Time.timeScale, Update), does
// Destroy at the end of the frame, turns console keys into Input, and prints on request the
// texts of active UI Text objects, Animator states and positions of named objects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>Marks a static method that builds the named scene (one file per scene group).</summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public class SceneBuilderAttribute : Attribute
	{
		public SceneBuilderAttribute(string scene) { Scene = scene; }
		public string Scene { get; }
	}

	public static class Host
	{
		/// <summary>Where Application.dataPath points: OBVELIX_GAME_DATA, else ~/.obvelix/game.</summary>
		public static string DataPath = Environment.GetEnvironmentVariable("OBVELIX_GAME_DATA") is string d && d != ""
			? d : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".obvelix", "game");
		public static TextWriter Out = Console.Out;
		public static bool QuitRequested;
		public static bool Quitted { get; private set; }
		/// <summary>Exceptions thrown by scripts (logged, as Unity does, and the frame goes on).</summary>
		public static readonly List<string> Errors = new List<string>();
		/// <summary>
		/// Every frame lasts exactly this long, so Time.deltaTime is the same in every frame at a
		/// given timeScale, unlike Unity, where it is the measured length of the last frame.
		/// </summary>
		public static float FrameTime = 1f / 60f;
		/// <summary>Called after each fixed step's FixedUpdate (the place for 2D contacts).</summary>
		public static Action FixedStep = Contacts.Step;

		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static List<GameObject> objects = new List<GameObject>();
		static readonly List<string> loaded = new List<string>();
		static readonly List<(string name, LoadSceneMode mode)> loads = new List<(string, LoadSceneMode)>();
		static readonly List<string> unloads = new List<string>();
		static readonly List<(Object o, float due)> doomed = new List<(Object, float)>();
		static string activeScene, buildingScene;
		static int building;
		static double fixedAcc;
		internal static readonly Scene DontDestroyScene = new Scene("DontDestroyOnLoad");

		// ---- scenes
		public static void AddScene(string name, Action build) => builders[name] = build;
		public static void Register(Assembly a)
		{
			foreach (Type t in a.GetTypes())
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					foreach (SceneBuilderAttribute s in m.GetCustomAttributes<SceneBuilderAttribute>())
						AddScene(s.Scene, (Action)m.CreateDelegate(typeof(Action)));
		}
		internal static Scene SceneForNewObject => new Scene(buildingScene ?? activeScene);
		internal static bool IsLoaded(string n) => loaded.Contains(n);
		internal static void RequestLoad(string n, LoadSceneMode m) => loads.Add((n, m));
		internal static void RequestUnload(string n) => unloads.Add(n);
		public static IReadOnlyList<string> LoadedScenes => loaded;

		/// <summary>Loads a scene now (the start, and the end-of-frame requests).</summary>
		public static void LoadNow(string name, LoadSceneMode mode = LoadSceneMode.Single)
		{
			if (mode == LoadSceneMode.Single)
			{
				foreach (GameObject g in objects.ToArray())
					if (g.sceneOf.name != DontDestroyScene.name && g.tr.parentT is null) DestroyNow(g);
				loaded.Clear();
				activeScene = name;
			}
			loaded.Add(name);
			buildingScene = name;
			building++;
			try
			{
				if (builders.TryGetValue(name, out Action b)) b();
				else Log("scene " + name + " has no builder: loaded empty");
			}
			catch (Exception e) { Errors.Add("building " + name + ": " + e.Message); Log("error: building " + name + ": " + e); }
			finally { building--; buildingScene = null; }
			foreach (GameObject g in objects.ToArray())
				if (g.sceneOf.name == name && g.tr.parentT is null) Activate(g);
		}
		internal static void Unload(string name)
		{
			if (!loaded.Remove(name)) return;
			foreach (GameObject g in objects.ToArray())
				if (g.sceneOf.name == name && g.tr.parentT is null) DestroyNow(g);
		}

		// ---- objects
		public static IReadOnlyList<GameObject> AllObjects() => objects;
		/// <summary>A prefab: what make() builds stays out of the world (never found nor updated) and serves as an Instantiate original.</summary>
		public static GameObject Prefab(Func<GameObject> make)
		{
			building++;
			try { GameObject g = make(); Detach(g); return g; }
			finally { building--; }
		}
		static void Detach(GameObject g) { objects.Remove(g); foreach (Transform t in g.tr.children) Detach(t.gameObject); }
		internal static void Register(GameObject g) => objects.Add(g);

		internal static void Activate(GameObject g)
		{
			if (building > 0 || g.destroyed || !g.activeInHierarchy) return;
			foreach (Component c in g.components.ToArray())
			{
				if (c is not MonoBehaviour mb || c.IsDead || !g.activeInHierarchy) continue;
				if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
				if (mb.enabled && !mb.onEnabled && !mb.IsDead && g.activeInHierarchy) { mb.onEnabled = true; Call(mb, "OnEnable"); }
			}
			foreach (Transform t in g.tr.children.ToArray())
				if (t.gameObject.active) Activate(t.gameObject);
		}
		internal static void Deactivate(GameObject g)
		{
			// Only the flag is cleared: no OnDisable is sent to the scripts in this stub, whereas
			// Unity calls OnDisable on each enabled script of an object that becomes inactive.
			foreach (Component c in g.components) c.onEnabled = false;
			foreach (Transform t in g.tr.children) Deactivate(t.gameObject);
		}

		internal static void ScheduleDestroy(Object o, float t)
		{
			if (o is null) return;
			doomed.Add((o, Time.time + t));
		}
		static void DestroyNow(Object o)
		{
			// Destroying here sends no OnDisable or OnDestroy to the object's scripts, unlike
			// Unity, which calls them on the scripts being destroyed that were active.
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				foreach (Transform t in g.tr.children.ToArray()) DestroyNow(t.gameObject);
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
				g.tr.parentT?.children.Remove(g.tr);
				objects.Remove(g);
			}
			else if (o is Component c && o is not Transform)
			{
				c.destroyed = true;
				c.go?.components.Remove(c);
			}
			else if (o is not Component) o.destroyed = true;
		}

		internal static Object Clone(Object original, Transform parent, bool place, Vector3 pos, Quaternion rot)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			building++;
			GameObject copy;
			try
			{
				copy = CopyTree(src, null, map);
				copy.name = src.name + "(Clone)";
				foreach (Object c in map.Values.ToArray())
					if (c is MonoBehaviour mb && mb.GetType().Assembly != typeof(Host).Assembly) Remap(mb, map);
				if (parent is not null) { copy.tr.parentT = parent; parent.children.Add(copy.tr); copy.SetScene(parent.gameObject.sceneOf); }
				if (place) { copy.tr.position = pos; copy.tr.rotation = rot; }
			}
			finally { building--; }
			Activate(copy);
			return original is GameObject ? copy : map[original];
		}
		static GameObject CopyTree(GameObject src, GameObject parentCopy, Dictionary<Object, Object> map)
		{
			var g = src.tr is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
			g.tag = src.tag; g.layer = src.layer; g.active = src.active;
			g.tr.localPosition = src.tr.localPosition; g.tr.localRotation = src.tr.localRotation; g.tr.localScale = src.tr.localScale;
			map[src] = g; map[src.tr] = g.tr;
			if (parentCopy != null) { g.tr.parentT = parentCopy.tr; parentCopy.tr.children.Add(g.tr); }
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var k = (Component)c.ShallowCopy();
				k.go = g; k.awoken = k.started = k.onEnabled = false;
				k.AfterClone();
				g.components.Add(k);
				map[c] = k;
			}
			foreach (Transform t in src.tr.children) CopyTree(t.gameObject, g, map);
			return g;
		}
		static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		static void Remap(object target, Dictionary<Object, Object> map, int depth = 0)
		{
			for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.FieldType.IsPrimitive && f.FieldType != typeof(string) && !f.IsInitOnly)
						f.SetValue(target, CopyValue(f.GetValue(target), map, depth));
		}
		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out Object r) ? r : o;
				case Array a:
					var b = (Array)a.Clone();
					if (!a.GetType().GetElementType().IsValueType)
						for (int i = 0; i < b.Length; i++) b.SetValue(CopyValue(b.GetValue(i), map, depth), i);
					return b;
			}
			Type t = v.GetType();
			if (depth < 8 && t.IsClass && (t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof(object).Assembly)
			{
				object k = memberwise.Invoke(v, null);
				Remap(k, map, depth + 1);
				return k;
			}
			return v;
		}

		// ---- messages
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[(type, name)] = m;
		}
		static void Call(MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo m = Find(mb.GetType(), name);
			if (m == null) return;
			try { m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null); }
			catch (TargetInvocationException e)
			{
				string s = $"{mb.GetType().Name}.{name} on {mb.name}: {e.InnerException?.GetType().Name}: {e.InnerException?.Message}";
				// An identical error is recorded and printed only once until Reset in this stub,
				// while Unity logs every occurrence.
				if (!Errors.Contains(s)) { Errors.Add(s); Log("error: " + s + "\n" + e.InnerException?.StackTrace); }
			}
		}
		/// <summary>Sends a message (such as OnTriggerEnter2D) to the enabled scripts on g.</summary>
		public static void Message(GameObject g, string name, object arg = null)
		{
			// Disabled scripts get nothing here, while Unity also delivers trigger and collision
			// messages to disabled scripts.
			if (g == null || !g.activeInHierarchy) return;
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour mb && mb.enabled && !mb.IsDead) Call(mb, name, arg);
		}
		static void Broadcast(string name, bool startedOnly = true)
		{
			foreach (GameObject g in objects.ToArray())
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour mb && mb.enabled && !mb.IsDead && (mb.started || !startedOnly) && g.activeInHierarchy) Call(mb, name);
			}
		}
		static void RunStarts()
		{
			foreach (GameObject g in objects.ToArray())
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour mb && mb.awoken && !mb.started && mb.enabled && !mb.IsDead) { mb.started = true; Call(mb, "Start"); }
			}
		}

		// ---- frame loop
		/// <summary>Runs one frame of FrameTime seconds.</summary>
		public static void Frame()
		{
			if (Quitted) return;
			Feed();
			Time.unscaledDeltaTime = FrameTime;
			RunStarts();
			fixedAcc += FrameTime * Time.timeScale;
			while (fixedAcc >= Time.fixedDeltaTime - 1e-6)
			{
				fixedAcc -= Time.fixedDeltaTime;
				// Time.time keeps the previous frame's value during these steps, whereas Unity's
				// Time.time inside FixedUpdate reads Time.fixedTime.
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				FixedStep?.Invoke();
				RunStarts();
			}
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			RunStarts();
			Broadcast("Update");
			foreach (AudioSource a in Object.FindObjectsOfType(typeof(AudioSource)))
				a.Advance(FrameTime, doomed.Any(d => d.due <= Time.time && (d.o == a.gameObject || d.o == a)));
			// End of frame: destroys that are due, then scene loads and unloads.
			foreach (var d in doomed.ToArray())
				if (d.due <= Time.time) { doomed.Remove(d); DestroyNow(d.o); }
			foreach (string u in unloads.ToArray()) Unload(u);
			unloads.Clear();
			var todo = loads.ToArray();
			loads.Clear();
			foreach (var l in todo) LoadNow(l.name, l.mode);
			Input.down.Clear();
			Input.typed = "";
			Time.frameCount++;
			if (QuitRequested)
			{
				Broadcast("OnApplicationQuit", false);
				Quitted = true;
			}
		}
		public static void Frames(int n) { for (int i = 0; i < n && !Quitted; i++) Frame(); }

		/// <summary>Clears the world (tests start each case from here).</summary>
		public static void Reset()
		{
			objects = new List<GameObject>();
			loaded.Clear(); loads.Clear(); unloads.Clear(); doomed.Clear(); keys.Clear(); Errors.Clear();
			Input.held.Clear(); Input.down.Clear(); Input.typed = "";
			AudioSource.Played.Clear();
			activeScene = null; QuitRequested = false; Quitted = false; fixedAcc = 0; current = null; hold = gap = wait = 0;
			Time.time = 0; Time.timeScale = 1; Time.frameCount = 0;
		}

		// ---- console input: a typed key is held for a few frames, then released
		const int HoldFrames = 3, GapFrames = 2;
		static readonly Queue<string> keys = new Queue<string>();
		static string[] current;
		static int hold, gap, wait;
		/// <summary>Queues a key press ("z", "up", "escape", ..., "right*40", "up+z*30"); "wait N", "show", "pos NAME" and "quit" are commands.</summary>
		public static void Type(string key) => keys.Enqueue(key);
		public static bool Idle => keys.Count == 0 && current == null && gap == 0 && wait == 0;
		static void Feed()
		{
			if (current != null && --hold <= 0) { foreach (string c in current) Input.held.Remove(c); current = null; gap = GapFrames; return; }
			if (current != null) return;
			if (gap > 0) { gap--; return; }
			if (wait > 0) { wait--; return; }
			while (keys.Count > 0)
			{
				string k = keys.Dequeue();
				string[] w = k.Split(' ', 2);
				if (w[0] == "wait" && w.Length > 1) { int.TryParse(w[1], out wait); return; }
				if (w[0] == "show") { Out.Write(View()); continue; }
				if (w[0] == "pos" && w.Length > 1) { Out.WriteLine(Position(w[1])); continue; }
				if (w[0] == "quit") { QuitRequested = true; return; }
				// "right*40" holds a key for 40 frames; "right+z" holds several at once.
				string[] n = k.Split('*', 2);
				current = n[0].Split('+'); hold = n.Length > 1 && int.TryParse(n[1], out int f) ? f : HoldFrames;
				foreach (string c in current) { Input.held.Add(c); Input.down.Add(c); }
				if (k.Length == 1) Input.typed = k;
				return;
			}
		}

		// ---- the console "renderer"
		static string PathOf(GameObject g) => g.tr.parentT is null ? g.name : PathOf(g.tr.parentT.gameObject) + "/" + g.name;
		public static string View()
		{
			var s = new System.Text.StringBuilder();
			s.AppendLine($"--- frame {Time.frameCount}, scenes: {string.Join(", ", loaded)}");
			foreach (GameObject g in objects)
			{
				if (!g.activeInHierarchy) continue;
				if (g.GetComponent<UI.Text>() is UI.Text t && t.enabled && t.text != "") s.AppendLine($"text {PathOf(g)}: {t.text.TrimEnd('\n').Replace("\n", " | ")}");
				if (g.GetComponent<Animator>() is Animator a && a.state != null) s.AppendLine($"anim {PathOf(g)}: {a.state}");
				// Named sprites of the children (such as digits) are drawn left to right.
				string[] spr = g.tr.children.Where(c => c.gameObject.activeInHierarchy && c.GetComponent<SpriteRenderer>()?.sprite?.name != null)
					.OrderBy(c => c.position.x).Select(c => c.GetComponent<SpriteRenderer>().sprite.name).ToArray();
				if (spr.Length > 0) s.AppendLine($"sprites {PathOf(g)}: {string.Concat(spr)}");
				// A cursor is drawn over the sibling that shares its place.
				if (g.name == "cursor" && g.tr.parentT != null && g.tr.parentT.children.FirstOrDefault(c => c != g.tr && c.gameObject.activeInHierarchy
					&& (c.localPosition - g.tr.localPosition).sqrMagnitude < 1e-4f && c.GetComponent<UI.Text>() == null) is Transform on)
					s.AppendLine($"cursor {PathOf(g.tr.parentT.gameObject)}: {on.name}");
			}
			return s.ToString();
		}
		public static string Position(string name)
		{
			GameObject g = objects.FirstOrDefault(o => o.name == name);
			return g is null ? $"pos {name}: not found" : $"pos {name}: {g.tr.position}{(g.activeInHierarchy ? "" : " (inactive)")}";
		}
		internal static void Sound(string line) { if (PrintSounds) Out.WriteLine("sound " + line); }
		public static bool PrintSounds = true;
		internal static void Log(string m) => Out.WriteLine("log " + m);

		/// <summary>The start: loads the scene, then plays, reading keys from the console until Quit.</summary>
		public static void Run(string scene)
		{
			Directory.CreateDirectory(DataPath);
			Out.WriteLine($"host: saved data in {DataPath}");
			LoadNow(scene);
			if (Console.IsInputRedirected) RunScript(Console.In);
			else RunInteractive();
		}
		/// <summary>Piped input: one command or key per line (words on a line are typed in turn); ends at end of input.</summary>
		public static void RunScript(TextReader r)
		{
			while (!Quitted)
			{
				if (Idle && !QuitRequested)
				{
					string line = r.ReadLine();
					if (line == null) { QuitRequested = true; continue; }
					line = line.Trim();
					if (line == "" || line.StartsWith("#")) continue;
					if (line.StartsWith("wait ") || line.StartsWith("pos ")) Type(line);
					else foreach (string w in line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) Type(w);
				}
				Frame();
			}
		}
		static void RunInteractive()
		{
			Out.WriteLine("host: keys go to the game; Tab shows the screen, F2 positions, Ctrl+C quits.");
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; QuitRequested = true; };
			var clock = System.Diagnostics.Stopwatch.StartNew();
			long n = 0;
			while (!Quitted)
			{
				while (Console.KeyAvailable)
				{
					ConsoleKeyInfo k = Console.ReadKey(true);
					if (k.Key == ConsoleKey.Tab) Out.Write(View());
					else if (k.Key == ConsoleKey.F2) foreach (GameObject g in objects.Where(o => o.tr.parentT is null && o.activeInHierarchy)) Out.WriteLine(Position(g.name));
					else if (KeyName(k) is string name) Type(name);
				}
				Frame();
				n++;
				long ahead = (long)(n * FrameTime * 1000) - clock.ElapsedMilliseconds;
				if (ahead > 0) System.Threading.Thread.Sleep((int)ahead);
			}
		}
		static string KeyName(ConsoleKeyInfo k) => k.Key switch
		{
			ConsoleKey.UpArrow => "up", ConsoleKey.DownArrow => "down", ConsoleKey.LeftArrow => "left", ConsoleKey.RightArrow => "right",
			ConsoleKey.Escape => "escape", ConsoleKey.Enter => "return", ConsoleKey.Spacebar => "space", ConsoleKey.Backspace => "backspace",
			_ => char.IsControl(k.KeyChar) || k.KeyChar == '\0' ? null : char.ToLowerInvariant(k.KeyChar).ToString(),
		};
	}
}
