// Stand-in for Unity's static services: Time, Input (fed by Host from console keys), Cursor,
// Screen (records the resolution asked for), Application, Debug, RenderSettings, Graphics, and
// SceneManagement (requests handed to Host, which builds the scenes).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 1f / 60f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }
	}

	public enum KeyCode { None, Alpha1, Alpha2, Alpha5, Alpha7, H, T }

	/// <summary>Keyboard only (no pad): keys are Unity key names ("z", "up", "escape", ...).</summary>
	public static class Input
	{
		internal static readonly HashSet<string> held = new HashSet<string>();
		internal static readonly HashSet<string> down = new HashSet<string>();
		internal static string typed = "";

		static float Axis(string plus, string plus2, string minus, string minus2) =>
			(held.Contains(plus) || held.Contains(plus2) ? 1 : 0) - (held.Contains(minus) || held.Contains(minus2) ? 1 : 0);
		public static float GetAxisRaw(string n) => n switch
		{
			"Horizontal" => Axis("right", "d", "left", "a"),
			"Vertical" => Axis("up", "w", "down", "s"),
			_ => 0f,
		};
		/// <summary>
		/// Always false in this stub, whatever the button, unlike Unity, which reads the virtual
		/// button set up in the input settings.
		/// </summary>
		public static bool GetButton(string n) => false;
		public static bool GetButtonDown(string n) => false;
		public static bool GetKey(string n) => n != null && held.Contains(n);
		public static bool GetKeyDown(KeyCode k) => down.Contains(KeyName(k));
		public static bool anyKeyDown => down.Count > 0;
		public static string inputString => typed;
		static string KeyName(KeyCode k) => k.ToString().StartsWith("Alpha") ? k.ToString().Substring(5) : k.ToString().ToLowerInvariant();
	}

	public enum CursorLockMode { None, Locked, Confined }
	public static class Cursor
	{
		public static CursorLockMode lockState { get; set; }
		public static bool visible { get; set; } = true;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static bool fullScreen { get; set; }
		public static void SetResolution(int w, int h, bool fs) { width = w; height = h; fullScreen = fs; }
	}

	public static class Application
	{
		/// <summary>The folder the host was given for saved data (never the repository).</summary>
		public static string dataPath => Host.DataPath;
		public static void Quit() => Host.QuitRequested = true;
	}

	public static class Debug
	{
		public static void Log(object m) => Host.Log(m?.ToString());
	}

	public static class RenderSettings
	{
		public static Color fogColor { get; set; }
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; }
		public static Color ambientLight { get; set; }
	}

	public static class Graphics
	{
		/// <summary>
		/// Copies nothing in this stub, whereas Unity's Blit draws the source texture into the
		/// destination render texture.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest) { }
	}

	/// <summary>
	/// isDone is true at once in this stub, unlike Unity, where it turns true only once the
	/// operation has finished.
	/// </summary>
	public class AsyncOperation { public bool isDone => true; }
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		internal Scene(string n) { name = n; }
		public string name { get; }
		public bool isLoaded => name != null && Host.IsLoaded(name);
	}

	public static class SceneManager
	{
		public static void LoadScene(string n) => LoadScene(n, LoadSceneMode.Single);
		public static void LoadScene(string n, LoadSceneMode m) => Host.RequestLoad(n, m);
		public static Scene GetSceneByName(string n) => new Scene(n);
		public static bool UnloadScene(Scene s) { Host.Unload(s.name); return true; }
		public static AsyncOperation UnloadSceneAsync(string n) { Host.RequestUnload(n); return new AsyncOperation(); }
	}
}
