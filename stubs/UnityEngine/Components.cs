// Stand-in for Unity's built-in components the scripts use. Art is blank: renderers, materials,
// sprites and particles only hold what is set on them; Animator records the state played;
// AudioSource records what plays (Host prints it), a play-on-awake source at its first frame;
// Text holds its string for the console view.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (GameObject g in Host.AllObjects())
					if (g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() is Camera c && c.enabled) return c;
				return null;
			}
		}
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;
	}

	public class Texture : Object { }
	public class RenderTexture : Texture { }
	public class Sprite : Object { }

	public class Material : Object
	{
		internal Dictionary<string, object> values = new Dictionary<string, object>();
		public void SetColor(string n, Color c) => values[n] = c;
		public void SetFloat(string n, float v) => values[n] = v;
		public void SetTextureOffset(string n, Vector2 o) => values[n] = o;
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		Material mat;
		Material[] mats;
		public Material material { get => mat ??= new Material(); set => mat = value; }
		public Material[] materials { get => mats ??= new[] { material }; set => mats = value; }
		internal override void AfterClone() { mat = null; mats = null; }
	}
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class Animator : Behaviour
	{
		/// <summary>The last state played (what the console view shows).</summary>
		public string state { get; private set; }
		internal Dictionary<string, object> parameters = new Dictionary<string, object>();
		public float speed { get; set; } = 1f;
		public void Play(string s) => state = s;
		public void Play(string s, int layer, float normalizedTime) => state = s;
		public void SetBool(string n, bool v) => parameters[n] = v;
		public void SetInteger(string n, int v) => parameters[n] = v;
		public void SetTrigger(string n) => parameters[n] = true;
		internal override void AfterClone() { parameters = new Dictionary<string, object>(parameters); }
	}

	public class AudioSource : Behaviour
	{
		/// <summary>Every Play(): the object's name and the volume it played at.</summary>
		public static readonly List<string> Played = new List<string>();
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public float time { get; set; }
		public bool isPlaying { get; private set; }
		/// <summary>Starts at the end of the source's first frame, after its scripts' Start set the volume (a copy destroyed then never plays).</summary>
		public bool playOnAwake;
		internal bool awakeDone;
		public void Play()
		{
			isPlaying = true;
			time = 0;
			string line = $"{name} (volume {volume:0.00})";
			Played.Add(line);
			Host.Sound(line);
		}
		public void Stop() => isPlaying = false;
		internal void Advance(float dt, bool dying)
		{
			if (playOnAwake && !awakeDone && !dying) Play();
			awakeDone = true;
			if (isPlaying) time += dt * pitch;
		}
	}

	/// <summary>A box collider (offset and size in local units); isTrigger ones do not block.</summary>
	public class Collider2D : Behaviour
	{
		public Vector2 offset;
		public Vector2 size = new Vector2(1, 1);
		public bool isTrigger;
		public Vector2 center { get { Vector3 p = transform.TransformPoint(new Vector3(offset.x, offset.y, 0)); return p; } }
		public Vector2 extents { get { Vector3 s = transform.localScale; return new Vector2(Mathf.Abs(size.x * s.x) / 2, Mathf.Abs(size.y * s.y) / 2); } }
	}

	public class Collision2D
	{
		public Collision2D(GameObject g) { gameObject = g; }
		public GameObject gameObject { get; }
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public bool simulated { get; set; } = true;
		public void MovePosition(Vector2 p) => transform.position = new Vector3(p.x, p.y, transform.position.z);
	}

	public class ParticleSystem : Component
	{
		public int emitted { get; private set; }
		public void Emit(int n) => emitted += n;
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text { get; set; } = "";
	}
}

// The scripts import this namespace without using anything from it; a namespace reaches
// another assembly only through a type, so it holds one empty internal class.
namespace UnityEngine.Audio { internal static class NamespaceHolder { } }
