// Stand-in for UnityEngine's object model: Object (with Unity's "destroyed equals null"),
// GameObject, Component, Transform (real parent/child maths), Behaviour, MonoBehaviour and the
// attributes the scripts carry. Lifecycle messages are sent by Host (Host.cs).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		internal virtual bool IsDead => destroyed;
		public virtual string name { get; set; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.IsDead, bn = b is null || b.IsDead;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object u ? this == u : o is null && IsDead;
		public override int GetHashCode() => base.GetHashCode();
		internal Object ShallowCopy() => (Object)MemberwiseClone();

		public static void Destroy(Object o) => Host.ScheduleDestroy(o, 0f);
		public static void Destroy(Object o, float t) => Host.ScheduleDestroy(o, t);
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject g = o as GameObject ?? (o as Component)?.gameObject;
			if (g is null) return;
			Transform r = g.transform;
			while (r.parentT != null) r = r.parentT;
			r.gameObject.SetScene(Host.DontDestroyScene);
		}
		public static Object[] FindObjectsOfType(Type t)
		{
			var found = new List<Object>();
			foreach (GameObject g in Host.AllObjects())
				if (g.activeInHierarchy)
					foreach (Component c in g.components)
						if (t.IsInstanceOfType(c) && !c.IsDead) found.Add(c);
			var arr = (Object[])Array.CreateInstance(t, found.Count);
			for (int i = 0; i < found.Count; i++) arr[i] = found[i];
			return arr;
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
			=> (T)Host.Clone(original, null, true, position, rotation);
		public static T Instantiate<T>(T original, Transform parent) where T : Object
			=> (T)Host.Clone(original, parent, false, default, default);
		public override string ToString() => name;
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		internal Transform tr;
		internal SceneManagement.Scene sceneOf;
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public override string name { get; set; }

		public GameObject() : this("New Game Object") { }
		/// <summary>As Unity's: a RectTransform among the types makes it a UI object.</summary>
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			tr = Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			tr.go = this;
			components.Add(tr);
			sceneOf = Host.SceneForNewObject;
			Host.Register(this);
			foreach (Type t in types)
				if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
		}

		public Transform transform => tr;
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (tr.parentT is null || tr.parentT.gameObject.activeInHierarchy);
		public SceneManagement.Scene scene => sceneOf;

		public void SetActive(bool v)
		{
			if (active == v) return;
			bool was = activeInHierarchy;
			active = v;
			if (v && !was) Host.Activate(this);
			if (!v && was) Host.Deactivate(this);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components) if (c is T t && !c.destroyed) return t;
			return default;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type t)
		{
			var c = (Component)Activator.CreateInstance(t);
			c.go = this;
			components.Add(c);
			if (activeInHierarchy) Host.Activate(this);
			return c;
		}

		internal void SetScene(SceneManagement.Scene s)
		{
			sceneOf = s;
			foreach (Transform c in tr.children) c.gameObject.SetScene(s);
		}

		/// <summary>
		/// A name containing '/' is matched here as plain text, unlike Unity, which walks it as a
		/// path through the hierarchy.
		/// </summary>
		public static GameObject Find(string n)
		{
			foreach (GameObject g in Host.AllObjects())
				if (g.name == n && g.activeInHierarchy) return g;
			return null;
		}
		/// <summary>
		/// An undefined tag gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string t)
		{
			var l = new List<GameObject>();
			foreach (GameObject g in Host.AllObjects())
				if (g.tag == t && g.activeInHierarchy) l.Add(g);
			return l.ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started, onEnabled;
		internal override bool IsDead => destroyed || go is null || go.destroyed;
		public GameObject gameObject => go;
		public Transform transform => go.tr;
		public override string name { get => go.name; set => go.name = value; }
		public string tag => go.tag;
		public T GetComponent<T>() => go.GetComponent<T>();
		/// <summary>Copies containers a shallow copy would share (Instantiate).</summary>
		internal virtual void AfterClone() { }
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled
		{
			get => on;
			// Turning a behaviour off here only clears its flag and sends no OnDisable, unlike
			// Unity, which calls OnDisable at once on an active object.
			set { if (on == value) return; on = value; if (value && go != null && go.activeInHierarchy) Host.Activate(go); if (!value) onEnabled = false; }
		}
	}

	public class MonoBehaviour : Behaviour { }

	public enum Space { World, Self }

	public class Transform : Component
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		/// <summary>Setting the parent keeps the world position and rotation, as in Unity.</summary>
		public Transform parent
		{
			get => parentT;
			// This stub keeps only the world position and rotation and leaves localScale as it is,
			// whereas Unity also adjusts localScale to keep the world scale.
			set
			{
				if (ReferenceEquals(parentT, value)) return;
				Vector3 p = position; Quaternion r = rotation;
				parentT?.children.Remove(this);
				parentT = value;
				if (value is not null) { value.children.Add(this); go.SetScene(value.gameObject.sceneOf); }
				position = p; rotation = r;
			}
		}
		public Vector3 position
		{
			get => parentT is null ? localPosition : parentT.TransformPoint(localPosition);
			set => localPosition = parentT is null ? value : parentT.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentT is null ? localRotation : parentT.rotation * localRotation;
			set => localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}
		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localRotation * Vector3.Scale(localScale, p) + localPosition;
			return parentT is null ? local : parentT.TransformPoint(local);
		}
		public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentT is not null) p = parentT.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public void Translate(Vector3 t) => Translate(t, Space.Self);
		public void Translate(Vector3 t, Space s) => position += s == Space.Self ? TransformDirection(t) : t;
		public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
	}

	public class RectTransform : Transform
	{
		/// <summary>
		/// This stub maps anchoredPosition straight onto localPosition, unlike Unity, where it is
		/// measured from the anchor reference point and so also depends on the anchors and the
		/// pivot.
		/// </summary>
		public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
	}

	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
}
