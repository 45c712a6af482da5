// Stands in for the Unity engine's player loop: frames, invokes, coroutines, scenes, prefabs and the typed commands that act as the touch screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Host
	{
		public const float FrameTime = 0.02f;
		public static TextWriter Out = Console.Out;
		// The setting commands: they run no frame, and those typed first take effect before the first scene is built.
		public static Dictionary<string, Action<string[]>> Commands = new Dictionary<string, Action<string[]>>
		{
			["net"] = a =>
			{
				Application.internetReachability = a[0] == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
				NetworkChanged?.Invoke(a[0] == "on");
			},
			["screen"] = a => (Screen.width, Screen.height) = (int.Parse(a[0]), int.Parse(a[1])),
			["platform"] = a => Application.platform = Enum.Parse<RuntimePlatform>(a[0]),
			["device"] = a => SystemInfo.deviceModel = a[0],
			["sensors"] = a => SystemInfo.supportsGyroscope = SystemInfo.supportsAccelerometer = a[0] == "on",
		};
		public static event Action<bool> NetworkChanged;
		public static event Action EveryFrame;
		public static bool quitRequested;
		public static int frameCount;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static int building;
		internal static string pendingLevel;
		internal static AsyncOperation pendingLoad;
		internal static bool escapePressed, touched;
		internal static string clickLabel;
		static List<string> guiLabels = new List<string>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static List<string> sceneOrder = new List<string>();
		static Dictionary<string, Func<Object>> prefabMakers = new Dictionary<string, Func<Object>>();
		static Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static GameObject pressed;

		internal class Invocation { public MonoBehaviour target; public string method; public float at, repeat; }

		public static void Log(string line) => Out.WriteLine(line);

		public static void RegisterScene(string name, Action build) { scenes[name] = build; sceneOrder.Add(name); }
		public static void RegisterPrefab(string path, Func<Object> make) => prefabMakers[path] = make;

		internal static Object Prefab(string path)
		{
			if (prefabs.TryGetValue(path, out var p)) return p;
			if (!prefabMakers.TryGetValue(path, out var make)) return null;
			int first = objects.Count;
			building++;
			p = make();
			building--;
			foreach (var go in objects.Skip(first).Where(o => o.transform.parent == null).ToArray()) MarkPrefab(go);
			return prefabs[path] = p;
		}

		static void MarkPrefab(GameObject go)
		{
			go.prefab = true;
			objects.Remove(go);
			foreach (var ch in go.transform.children) MarkPrefab(ch.gameObject);
		}

		// Reflection calls by method name, private ones included, as the engine does for its messages.
		internal static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var m)) return m;
			for (var t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[(type, name)] = m;
		}

		internal static object Call(Component c, string name, object arg = null)
		{
			var m = Method(c.GetType(), name);
			if (m == null) return null;
			try
			{
				var result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (result is IEnumerator e && name == "Start") return StartCoroutine((MonoBehaviour)c, e);
				return result;
			}
			catch (Exception e)
			{
				Log("Exception in " + c.GetType().Name + "." + name + ": " + (e.InnerException ?? e));
				return null;
			}
		}

		static IEnumerable<MonoBehaviour> Behaviours(GameObject go) => go.components.OfType<MonoBehaviour>().ToArray();
		static MonoBehaviour[] ActiveBehaviours() => objects.Where(o => o.activeInHierarchy).SelectMany(Behaviours).ToArray();

		internal static void Wake(Component c)
		{
			if (!(c is Behaviour b) || b.awoken) return;
			b.awoken = true;
			Call(c, "Awake");
			if (b.enabled && !b.dead && c.gameObject.activeInHierarchy) SetEnabledState(b, true);
		}

		internal static void SetEnabledState(Behaviour b, bool on)
		{
			if (b.enabledCalled == on) return;
			b.enabledCalled = on;
			Call(b, on ? "OnEnable" : "OnDisable");
		}

		internal static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (var c in go.components.ToArray())
				if (c is Behaviour b && !b.awoken) Wake(b);
				else if (c is Behaviour e && e.enabled) SetEnabledState(e, true);
			foreach (var ch in go.transform.children.ToArray()) Activate(ch.gameObject);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (var c in go.components.OfType<Behaviour>().ToArray()) SetEnabledState(c, false);
			foreach (var ch in go.transform.children.ToArray()) Deactivate(ch.gameObject);
		}

		static void Kill(Object o)
		{
			if (o.dead) return;
			if (o is GameObject go)
			{
				foreach (var ch in go.transform.children.ToArray()) Kill(ch.gameObject);
				foreach (var c in go.components.ToArray()) Kill(c);
				go.transform.parent_?.children.Remove(go.transform);
				objects.Remove(go);
			}
			else if (o is Component c)
			{
				if (c is Behaviour b)
				{
					SetEnabledState(b, false);
					if (b.awoken) Call(b, "OnDestroy");
				}
				if (!(c is Transform)) c.gameObject.components.Remove(c);
			}
			o.dead = true;
		}

		internal static Object Instantiate(Object original)
		{
			var go = original as GameObject ?? (original as Component)?.gameObject;
			if (go == null) return original.Copy();
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			building++;
			var clone = Clone(go, map);
			building--;
			clone.name = go.name + "(Clone)";
			foreach (Component c in map.Values.OfType<Component>()) Remap(c, map);
			Activate(clone);
			return map[original];
		}

		static GameObject Clone(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, false);
			map[src] = go;
			go.SetActive(src.activeSelf);
			foreach (var c in src.components)
			{
				var k = (Component)c.Copy();
				if (k is Behaviour b) b.awoken = b.started = b.enabledCalled = false;
				map[c] = go.Attach(k);
			}
			foreach (var ch in src.transform.children)
			{
				var t = Clone(ch.gameObject, map).transform;
				t.parent_ = go.transform;
				go.transform.children.Add(t);
			}
			return go;
		}

		// References that point into the original hierarchy are pointed into the clone.
		static void Remap(object o, Dictionary<Object, Object> map)
		{
			for (var t = o.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var v = f.GetValue(o);
					if (v is Object x && map.TryGetValue(x, out var y)) f.SetValue(o, y);
					else if (v is Object[] arr && arr.Any(e => e is object && map.ContainsKey(e)))
					{
						var copy = (Object[])arr.Clone();
						for (int i = 0; i < copy.Length; i++)
							if (copy[i] is object && map.TryGetValue(copy[i], out var z)) copy[i] = z;
						f.SetValue(o, copy);
					}
				}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, routine = routine, frame = frameCount };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e)
			{
				Log("Exception in coroutine of " + c.owner.GetType().Name + ": " + e);
				c.done = true;
				return;
			}
			c.waitFor = c.routine.Current;
			if (c.waitFor is WaitForSeconds w) c.until = Time.time + w.seconds;
		}

		static bool Ready(Coroutine c)
		{
			switch (c.waitFor)
			{
				case WaitForSeconds _: return Time.time >= c.until;
				case Coroutine inner: return inner.done;
				case WWW www: return www.isDone;
				case AsyncOperation op: return op.isDone;
				default: return true;
			}
		}

		// One frame of the player loop.
		public static void Frame()
		{
			frameCount++;
			// deltaTime is always FrameTime times Time.timeScale, so 0.02 at scale 1; Unity
			// measures it from real elapsed time.
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.anyKey = touched;
			guiLabels.Clear();
			EveryFrame?.Invoke();
			var live = ActiveBehaviours();
			foreach (var b in live)
				if (b.enabled && !b.started && !b.dead) { b.started = true; Call(b, "Start"); }
			if (Time.timeScale > 0)
			{
				// FixedUpdate runs exactly once per frame, and not at all while timeScale is zero;
				// Unity may run it zero or several times a frame to keep its fixed step.
				foreach (var b in live) if (b.enabled && !b.dead) Call(b, "FixedUpdate");
				// Every Rigidbody, active or not, is stepped by the unscaled FrameTime, so at
				// timeScale 0.5 a force changes velocity as fast as at 1; Unity's physics uses
				// scaled time and skips inactive objects.
				foreach (var r in objects.Select(o => o.GetComponent<Rigidbody>()).Where(r => r != null)) r.Step(FrameTime);
			}
			foreach (var b in live) if (b.enabled && !b.dead && b.gameObject.activeInHierarchy) Call(b, "Update");
			RunInvokes();
			foreach (var c in coroutines.ToArray())
			{
				if (c.done || c.owner.dead || !c.owner.gameObject.activeInHierarchy) { c.done = true; coroutines.Remove(c); }
				else if (c.frame != frameCount && Ready(c)) Step(c);
			}
			// OnGUI runs once per frame here, while Unity calls it once per GUI event, so usually
			// several times a frame.
			foreach (var b in ActiveBehaviours())
				if (b.enabled && !b.dead) Call(b, "OnGUI");
			clickLabel = null;
			escapePressed = touched = false;
			while (destroyQueue.Count > 0)
			{
				var all = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (var o in all) Kill(o);
			}
			if (pendingLevel != null) LoadNow();
		}

		static void RunInvokes()
		{
			for (int round = 0; round < 100; round++)
			{
				var due = invokes.Where(i => i.at <= Time.time).OrderBy(i => i.at).ToList();
				if (due.Count == 0) return;
				foreach (var i in due)
				{
					if (!invokes.Contains(i)) continue;
					if (i.repeat > 0) i.at += i.repeat; else invokes.Remove(i);
					if (i.target.dead) { invokes.Remove(i); continue; }
					if (Method(i.target.GetType(), i.method) == null) Log("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
					else Call(i.target, i.method);
				}
			}
		}

		// Loads a scene at once: the objects of the old one go, the new one is built by the host and woken.
		public static void Load(string scene)
		{
			pendingLevel = scene;
			LoadNow();
		}

		static void LoadNow()
		{
			string scene = pendingLevel;
			var op = pendingLoad;
			pendingLevel = null;
			pendingLoad = null;
			foreach (var go in objects.Where(o => o.transform.parent == null && !o.keep).ToArray()) Kill(go);
			int first = objects.Count;
			building++;
			scenes[scene]();
			building--;
			Application.loadedLevelName = scene;
			foreach (var go in objects.Skip(first).Where(o => o.transform.parent == null).ToArray()) Activate(go);
			// The level number is the scene's place in registration order, where Unity's
			// OnLevelWasLoaded gets the build index.
			foreach (var b in ActiveBehaviours())
				Call(b, "OnLevelWasLoaded", sceneOrder.IndexOf(scene));
			if (op != null) op.isDone = true;
			Log("level " + scene + " loaded");
		}

		public static void Wait(float seconds)
		{
			for (float t = 0; t < seconds - 0.0001f && !quitRequested; t += FrameTime) Frame();
		}

		public static GameObject Find(string name) => objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

		internal static bool GuiButton(string label)
		{
			guiLabels.Add(label);
			if (label != clickLabel) return false;
			clickLabel = null;
			return true;
		}

		static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

		// Runs one typed command, then a frame unless it is a setting or `show`; false once the run should end.
		public static bool Run(string line)
		{
			var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return true;
			string rest = string.Join(" ", words.Skip(1));
			GameObject target;
			switch (words[0])
			{
				case "quit": return false;
				case "wait": Wait(Num(words[1])); return !quitRequested;
				case "show":
					if (rest == "") Show();
					else if ((target = Expect(rest)) != null) Inspect(target);
					return true;
				case "tap":
					if ((target = Expect(rest)) == null) return true;
					touched = true;
					// The mouse messages go to every behaviour of the named active object, with no
					// collider or raycast, where Unity sends them only to what the pointer hits.
					Send(target, "OnMouseDown");
					Send(target, "OnMouseUp");
					break;
				case "drag":
					if ((target = Expect(string.Join(" ", words.Skip(1).SkipLast(2)))) == null) return true;
					touched = true;
					Input.mousePosition = new Vector3(Num(words[^2]), Num(words[^1]), 0);
					if (pressed != target) { pressed = target; Send(target, "OnMouseDown"); }
					Send(target, "OnMouseDrag");
					break;
				case "release":
					if (pressed != null) Send(pressed, "OnMouseUp");
					pressed = null;
					break;
				case "key": escapePressed = touched = rest == "escape"; break;
				case "click": clickLabel = rest; touched = true; break;
				case "scroll":
					if ((target = Expect(string.Join(" ", words.Skip(1).SkipLast(1)))) == null) return true;
					var scroll = target.GetComponent<ScrollRect>();
					var data = new EventSystems.PointerEventData(null) { dragging = true, delta = new Vector2(0, Num(words[^1])) };
					scroll.OnBeginDrag(data);
					scroll.OnDrag(data);
					scroll.OnEndDrag(data);
					break;
				case "trigger":
					var other = Expect(words[2]);
					if ((target = Expect(words[1])) == null || other == null) return true;
					// Only the first object hears OnTriggerEnter, carrying the second's Collider;
					// Unity would also tell the second object.
					Send(target, "OnTriggerEnter", other.GetComponent<Collider>());
					break;
				case "velocity":
					if ((target = Expect(string.Join(" ", words.Skip(1).SkipLast(3)))) == null) return true;
					target.GetComponent<Rigidbody>().velocity = new Vector3(Num(words[^3]), Num(words[^2]), Num(words[^1]));
					break;
				default:
					if (!Commands.TryGetValue(words[0], out var command)) Log("unknown command: " + line);
					else command(words.Skip(1).ToArray());
					return true;
			}
			Frame();
			return !quitRequested;
		}

		static GameObject Expect(string name)
		{
			var go = Find(name);
			if (go == null) Log("no active object named " + name);
			return go;
		}

		static void Send(GameObject go, string message, object arg = null)
		{
			foreach (var b in Behaviours(go)) Call(b, message, arg);
		}

		// Loads the scene once the settings typed first have taken effect, then runs the other commands.
		public static void RunAll(TextReader input, string scene)
		{
			string line;
			while ((line = input.ReadLine()) != null && Commands.ContainsKey(line.Trim().Split(' ')[0])) Run(line);
			Load(scene);
			while (line != null && Run(line)) line = input.ReadLine();
			PlayerPrefs.Save();
		}

		// The text screen: the active objects as an indented tree.
		public static void Show()
		{
			foreach (var go in objects.Where(o => o.transform.parent == null && o.activeSelf)) Show(go, 0);
			if (guiLabels.Count > 0) Log("GUI: " + string.Join(" | ", guiLabels));
		}

		static void Show(GameObject go, int depth)
		{
			string line = new string(' ', depth * 2) + go.name;
			var mesh = go.GetComponent<TextMesh>();
			var text = go.GetComponent<Text>();
			var r = go.GetComponent<Renderer>();
			if (mesh != null) line += " \"" + mesh.text?.Replace("\n", "\\n") + "\"";
			if (text != null) line += " \"" + text.text?.Replace("\n", "\\n") + "\"";
			if (r != null && r.material != null) line += " [" + r.material.name + "]";
			if (r != null && !r.enabled) line += " (hidden)";
			Log(line);
			foreach (var ch in go.transform.children.Where(c => c.gameObject.activeSelf)) Show(ch.gameObject, depth + 1);
		}

		// One object as the engine's inspector shows it: its placement, then each component's public fields.
		static void Inspect(GameObject go)
		{
			var t = go.transform;
			Log(go.name + ": position " + t.localPosition + ", rotation " + t.localEulerAngles + ", scale " + t.localScale);
			foreach (var c in go.components.Where(c => !(c is Transform)))
			{
				var fields = c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Select(f => f.Name + " " + Describe(f.GetValue(c)));
				if (c is Behaviour b) fields = fields.Prepend("enabled " + b.enabled);
				Log("  " + c.GetType().Name + ": " + string.Join(", ", fields));
			}
		}

		static string Describe(object value) => value switch
		{
			null => "none",
			Material m => m.name + (m.mainTexture is null ? "" : " (" + m.mainTexture.name + ")"),
			GameObject g when !g.activeSelf => g.name + " (inactive)",
			Object o => o.name,
			Array a => "[" + string.Join(", ", a.Cast<object>().Select(Describe)) + "]",
			IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
			_ => value.ToString(),
		};

		// Canvas.ForceUpdateCanvases: a Text is as high as its lines, a scroll content as high as its active children with their spacing.
		internal static void Layout()
		{
			// Unity sizes text by its font and spacing by the layout group; here each line is 20
			// high and children sit 20 apart, so two children of 60 and 20 make content 100 high.
			const float lineHeight = 20, spacing = 20;
			var active = objects.Where(o => o.activeInHierarchy).ToArray();
			foreach (var t in active.Select(o => o.GetComponent<Text>()).Where(t => t != null))
				if (t.transform is RectTransform rt) rt.sizeDelta = new Vector2(rt.sizeDelta.x, (t.text ?? "").Split('\n').Length * lineHeight);
			foreach (var s in active.Select(o => o.GetComponent<ScrollRect>()).Where(s => s != null && s.content != null))
			{
				var shown = s.content.children.Where(c => c.gameObject.activeSelf).OfType<RectTransform>().ToArray();
				s.content.sizeDelta = new Vector2(s.content.sizeDelta.x, shown.Sum(c => c.sizeDelta.y) + spacing * Math.Max(shown.Length - 1, 0));
			}
		}
	}
}
