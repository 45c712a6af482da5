// Stands in for the Unity engine: objects, components, transforms and script lifecycle.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool dead;
		public virtual string name { get => objectName; set => objectName = value; }

		public static implicit operator bool(Object o) => !(o is null) && !o.dead;
		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.dead, bn = b is null || b.dead;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object x ? this == x : o == null && dead;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name;

		internal virtual Object Copy() => (Object)MemberwiseClone();

		public static Object Instantiate(Object original) => Host.Instantiate(original);
		public static T Instantiate<T>(T original) where T : Object => (T)Host.Instantiate(original);
		public static void Destroy(Object o) => Host.destroyQueue.Add(o);
		public static void DontDestroyOnLoad(Object o)
		{
			var go = o as GameObject ?? ((Component)o).gameObject;
			while (go.transform.parent != null) go = go.transform.parent.gameObject;
			go.keep = true;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool keep, prefab;
		bool active = true;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool withTransform)
		{
			this.name = name;
			if (withTransform) Attach(new Transform());
			Host.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool Live => !prefab && Host.building == 0;

		internal T Attach<T>(T c) where T : Component
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			if (typeof(UnityEngine.EventSystems.UIBehaviour).IsAssignableFrom(typeof(T)) || typeof(T) == typeof(RectTransform))
				MakeRect();
			if (typeof(T) == typeof(RectTransform)) return transform as T;
			var c = Attach(new T());
			if (Live && activeInHierarchy) Host.Wake(c);
			return c;
		}

		void MakeRect()
		{
			if (transform is RectTransform) return;
			var old = transform;
			var rt = new RectTransform { gameObject = this, localPosition = old.localPosition, localScale = old.localScale, localEulerAngles = old.localEulerAngles, parent_ = old.parent, children = old.children };
			components[0] = rt;
			if (old.parent != null) old.parent.children[old.parent.children.IndexOf(old)] = rt;
			foreach (var ch in rt.children) ch.parent_ = rt;
		}

		public Renderer renderer => GetComponent<Renderer>();
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(list, includeInactive);
			return list.ToArray();
		}
		void Collect<T>(List<T> list, bool inactive)
		{
			if (!inactive && !activeInHierarchy) return;
			list.AddRange(components.OfType<T>());
			foreach (var ch in transform.children.ToArray()) ch.gameObject.Collect(list, inactive);
		}

		public void SetActive(bool value)
		{
			if (value == active) return;
			bool was = activeInHierarchy;
			active = value;
			if (!Live) return;
			if (!was && activeInHierarchy) Host.Activate(this);
			else if (was && !activeInHierarchy) Host.Deactivate(this);
		}

		public void SendMessage(string method, object value = null)
		{
			foreach (var c in components.ToArray()) Host.Call(c, method, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Transform transform => gameObject.transform;
		public Renderer renderer => GetComponent<Renderer>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string method, object value = null) => gameObject.SendMessage(method, value);
	}

	public class Transform : Component
	{
		public Vector3 localPosition, localScale = Vector3.one, localEulerAngles;
		internal Transform parent_;
		internal List<Transform> children = new List<Transform>();

		public Transform parent { get => parent_; set => SetParent(value, true); }
		public Transform root => parent_ == null ? this : parent_.root;
		// (0, 0, 1) turned by the Euler angles; the roll about z leaves it alone.
		public Vector3 forward
		{
			get
			{
				// Only this transform's own angles are read, so a rotated parent leaves the result
				// unchanged, unlike Unity's world-space forward.
				double x = localEulerAngles.x * System.Math.PI / 180, y = localEulerAngles.y * System.Math.PI / 180;
				return new Vector3((float)(System.Math.Cos(x) * System.Math.Sin(y)), (float)-System.Math.Sin(x), (float)(System.Math.Cos(x) * System.Math.Cos(y)));
			}
		}
		public Vector3 lossyScale => parent_ == null ? localScale : Vector3.Scale(parent_.lossyScale, localScale);
		public Vector3 position
		{
			get => parent_ == null ? localPosition : parent_.TransformPoint(localPosition);
			set => localPosition = parent_ == null ? value : parent_.InverseTransformPoint(value);
		}
		/// <summary>
		/// Only the parents' position and scale apply, and position follows the same rule; Unity's
		/// TransformPoint also turns the point by their rotation.
		/// </summary>
		public Vector3 TransformPoint(Vector3 p) => position + Vector3.Scale(lossyScale, p);
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 d = p - position, s = lossyScale;
			return new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
		}

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			var world = position;
			bool was = gameObject.activeInHierarchy;
			parent_?.children.Remove(this);
			parent_ = p;
			p?.children.Add(this);
			if (worldPositionStays) position = world;
			if (!gameObject.Live) return;
			if (!was && gameObject.activeInHierarchy) Host.Activate(gameObject);
			else if (was && !gameObject.activeInHierarchy) Host.Deactivate(gameObject);
		}

		internal override Object Copy()
		{
			var t = (Transform)base.Copy();
			t.children = new List<Transform>();
			t.parent_ = null;
			return t;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 anchoredPosition
		{
			// Here anchoredPosition is simply localPosition's x and y; Unity measures it from the
			// anchor reference point instead of the parent's origin.
			get => localPosition;
			set => localPosition = new Vector3(value.x, value.y, localPosition.z);
		}
	}

	public class Behaviour : Component
	{
		bool on = true;
		internal bool awoken, started, enabledCalled;
		public bool enabled
		{
			get => on;
			set
			{
				if (on == value) return;
				on = value;
				if (awoken && gameObject.Live && gameObject.activeInHierarchy)
					Host.SetEnabledState(this, value);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) => Host.invokes.Add(new Host.Invocation { target = this, method = methodName, at = Time.time + time, repeat = -1 });
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.invokes.Add(new Host.Invocation { target = this, method = methodName, at = Time.time + time, repeat = repeatRate });
		public void CancelInvoke() => Host.invokes.RemoveAll(i => i.target == this);
		public void CancelInvoke(string methodName) => Host.invokes.RemoveAll(i => i.target == this && i.method == methodName);
		public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
		public Coroutine StartCoroutine(string methodName) => Host.StartCoroutine(this, (IEnumerator)Host.Call(this, methodName));
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal object waitFor;
		internal float until;
		internal int frame;
		internal bool done;
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}
}
