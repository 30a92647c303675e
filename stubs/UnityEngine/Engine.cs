// Stand-in for the Unity engine: the host-facing core that loads scenes, runs frames and sends messages.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	// A GUI control drawn in the last Repaint pass.
	public class DrawnControl {
		public string Kind; // Label, Button, Box, TextField, PasswordField, Texture
		public Rect Rect; // on screen, group offsets applied
		public string Text, Texture; // shown text (masked for passwords); texture name or null
		public bool Focused, Enabled;
		public Color Color;
		public Matrix4x4 Matrix;
	}

	public static class Engine {
		public static List<string> Scenes;
		public static Action<string> BuildScene;
		public static float Step = 1f / 30f;
		public static bool QuitRequested;
		public static string PlayerPrefsPath = Path.Combine(
			Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityGameStandIn", "PlayerPrefs.txt");
		public static event Action<string> LevelLoaded;
		public static List<DrawnControl> Drawn = new();

		internal static readonly List<GameObject> objects = new(); // the scene
		static int frame, pendingLevel = -1;
		static bool building;
		static readonly List<MonoBehaviour> pendingAwake = new();
		static readonly List<Object> pendingDestroy = new();
		static readonly List<Action> pendingInput = new();
		static readonly List<Event> events = new();
		static Vector2 mouse;
		static HashSet<(Collider, Collider)> touching = new();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new();
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<string, KeyCode> keyNames = new Dictionary<string, KeyCode> {
			{ "return", KeyCode.Return }, { "enter", KeyCode.KeypadEnter }, { "escape", KeyCode.Escape },
			{ "backspace", KeyCode.Backspace }, { "space", KeyCode.Space }, { "backquote", KeyCode.BackQuote },
			{ "up", KeyCode.UpArrow }, { "down", KeyCode.DownArrow }, { "left", KeyCode.LeftArrow }, { "right", KeyCode.RightArrow }
		};

		// Destroys every object and clears input, GUI focus, Drawn, time and QuitRequested; reseeds Random.
		public static void Reset() {
			DestroyAll();
			pendingAwake.Clear();
			pendingLevel = -1;
			pendingInput.Clear();
			events.Clear();
			Input.Clear();
			mouse = Vector2.zero;
			GUI.Begin();
			GUI.focused = null;
			Event.current = new Event { type = EventType.Repaint };
			Drawn = new List<DrawnControl>();
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0;
			Time.timeScale = 1;
			frame = 0;
			QuitRequested = false;
			Application.loadedLevelName = "";
			Application.loadedLevel = -1;
			Random.Seed(0);
		}

		public static void LoadScene(string name) => Load(SceneIndex(name, 0));
		public static void LoadScene(int index) => Load(SceneIndex(null, index));

		internal static int SceneIndex(string name, int index) {
			if (name != null) index = Scenes == null ? -1 : Scenes.IndexOf(name);
			if (Scenes != null && index >= 0 && index < Scenes.Count) return index;
			Debug.Log("Level '" + (name ?? index.ToString()) + "' couldn't be loaded because it has not been added to the build settings.");
			return -1;
		}

		internal static void RequestLoad(int index) { if (index >= 0) pendingLevel = index; }

		static void Load(int index) {
			if (index < 0) return;
			pendingLevel = -1;
			DestroyAll();
			// Loading a scene takes the time in which a key held to ask for it is let go: the new scene
			// starts with no key held and sees no key-up of it.
			Input.held.Clear();
			Array.Clear(Input.buttons);
			string name = Scenes[index];
			Application.loadedLevelName = name;
			Application.loadedLevel = index;
			building = true;
			try { BuildScene?.Invoke(name); }
			finally { building = false; }
			MonoBehaviour[] built = pendingAwake.ToArray();
			pendingAwake.Clear();
			foreach (MonoBehaviour mb in built) if (!mb.gameObject.prefab && !mb.destroyed && !mb.awoken) Awake(mb);
			LevelLoaded?.Invoke(name);
		}

		// One frame: time, input, Start, Update, triggers, LateUpdate, OnGUI, destroys, level load.
		public static void Frame() {
			frame++;
			Time.deltaTime = Step * Time.timeScale;
			Time.time += Time.deltaTime;
			// This advances by a fixed Step each frame, not by wall-clock time as in Unity.
			Time.realtimeSinceStartup += Step;
			Action[] input = pendingInput.ToArray();
			pendingInput.Clear();
			foreach (Action a in input) a();

			foreach (MonoBehaviour mb in Scripts())
				if (!mb.started && mb.enabled && !mb.destroyed && mb.createdFrame < frame) {
					mb.started = true;
					Send(mb, "Start");
				}
			foreach (MonoBehaviour mb in Scripts()) if (Runs(mb)) Send(mb, "Update");
			// Trigger messages come after Update here, while Unity sends them from the physics
			// step before Update. Unity also needs a Rigidbody on one side and a collider marked
			// as a trigger, and neither is checked here.
			Triggers();
			foreach (MonoBehaviour mb in Scripts()) if (Runs(mb)) Send(mb, "LateUpdate");

			Event[] guiEvents = events.ToArray();
			events.Clear();
			foreach (Event e in guiEvents) GuiPass(e);
			Drawn = new List<DrawnControl>();
			GuiPass(new Event { type = EventType.Repaint, screenPosition = mouse });

			// Destroys are carried out only after the GUI passes, so a script destroyed during
			// Update still gets OnGUI in this frame, whereas Unity completes such destroys before
			// rendering.
			while (pendingDestroy.Count > 0) {
				Object o = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				DestroyNow(o);
			}
			if (pendingLevel >= 0) Load(pendingLevel);
			Input.EndFrame();
		}

		// Frames of Step until the given seconds have passed.
		public static void Run(float seconds) {
			int n = (int)Math.Ceiling(seconds / Step - 1e-3);
			for (int i = 0; i < n; i++) Frame();
		}

		// Takes go and its children out of the scene; Instantiate(go) makes scene copies.
		public static void Prefab(GameObject go) {
			go.prefab = true;
			objects.Remove(go);
			foreach (Transform child in go.transform.children) Prefab(child.gameObject);
		}

		// Input, applied at the start of the next Frame().
		public static void KeyDown(string name) => pendingInput.Add(() => {
			Input.held.Add(name);
			KeyCode code;
			if (!keyNames.TryGetValue(name, out code) && name.Length == 1 && Enum.IsDefined(typeof(KeyCode), (int)name[0])) code = (KeyCode)name[0];
			events.Add(new Event { type = EventType.KeyDown, keyCode = code, screenPosition = mouse });
		});
		// A key forgotten by Input.ResetInputAxes is no longer held and gives no key-up.
		public static void KeyUp(string name) => pendingInput.Add(() => { if (Input.held.Remove(name)) Input.released.Add(name); });
		public static void SetAxis(string name, float value) => pendingInput.Add(() => Input.axes[name] = value);
		public static void MouseMove(float x, float y) => pendingInput.Add(() => {
			mouse = new Vector2(x, y);
			events.Add(new Event { type = EventType.MouseMove, screenPosition = mouse });
		});
		public static void MouseButton(int button, bool down) => pendingInput.Add(() => {
			if (!down && Input.buttons[button]) Input.buttonsUp[button] = true;
			Input.buttons[button] = down;
			events.Add(new Event { type = down ? EventType.MouseDown : EventType.MouseUp, button = button, screenPosition = mouse });
		});
		public static void TypeChar(char c) => pendingInput.Add(() =>
			events.Add(new Event { type = EventType.KeyDown, character = c, screenPosition = mouse }));

		// ---- engine internals ----

		static List<MonoBehaviour> Scripts() {
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in objects) foreach (Component c in go.components) if (c is MonoBehaviour mb) list.Add(mb);
			return list;
		}

		static bool Runs(MonoBehaviour mb) => mb.started && mb.enabled && !mb.destroyed;

		static void GuiPass(Event e) {
			// Each OnGUI call sees only this event, with no Layout event before it, unlike Unity,
			// which sends a Layout event before every GUI event.
			Event.current = e;
			foreach (MonoBehaviour mb in Scripts())
				if (Runs(mb)) {
					GUI.Begin();
					Send(mb, "OnGUI");
				}
			GUI.Begin();
		}

		// Sends OnTriggerExit, then OnTriggerEnter, for collider pairs that stopped or started overlapping.
		static void Triggers() {
			var cols = new List<Collider>();
			foreach (GameObject go in objects) foreach (Component c in go.components) if (c is Collider col && col.enabled) cols.Add(col);
			var now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> enter = new(), exit = new();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++) {
					Collider a = cols[i], b = cols[j];
					if (a.gameObject == b.gameObject) continue;
					(Collider, Collider) pair = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
					bool over = (a.transform.position - b.transform.position).magnitude < a.Radius + b.Radius;
					bool was = touching.Contains(pair);
					if (over) now.Add(pair);
					if (over && !was) enter.Add(pair);
					if (!over && was) exit.Add(pair);
				}
			touching = now; // pairs whose collider left the scene or was disabled are dropped silently
			foreach ((Collider a, Collider b) in exit) { Tell(a.gameObject, "OnTriggerExit", b); Tell(b.gameObject, "OnTriggerExit", a); }
			foreach ((Collider a, Collider b) in enter) { Tell(a.gameObject, "OnTriggerEnter", b); Tell(b.gameObject, "OnTriggerEnter", a); }
		}

		static void Tell(GameObject go, string message, Collider other) {
			foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour mb && !mb.destroyed) Send(mb, message, other);
		}

		static void Awake(MonoBehaviour mb) {
			mb.awoken = true;
			Send(mb, "Awake");
		}

		// Calls the most derived declaration of the message, private ones of base classes included.
		static void Send(MonoBehaviour mb, string message, object arg = null) {
			Type type = mb.GetType();
			if (!methods.TryGetValue((type, message), out MethodInfo m)) {
				int args = message.StartsWith("OnTrigger") ? 1 : 0;
				for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(Declared).FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args);
				methods[(type, message)] = m;
			}
			if (m == null) return;
			// As Unity does, an exception in a script is logged and the frame goes on.
			try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { System.Console.Error.WriteLine(type.Name + "." + message + ": " + e.InnerException); }
		}

		internal static void Added(Component c) {
			if (!(c is MonoBehaviour mb)) return;
			mb.createdFrame = frame;
			if (building) pendingAwake.Add(mb);
			else if (!mb.gameObject.prefab) Awake(mb);
		}

		internal static void Destroy(Object o) { if (o && !pendingDestroy.Contains(o)) pendingDestroy.Add(o); }

		static void DestroyAll() {
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			pendingDestroy.Clear();
			touching.Clear();
		}

		static void DestroyNow(Object o) {
			if (o.destroyed) return;
			if (o is GameObject go) {
				foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
				objects.Remove(go);
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				go.transform.parent = null;
			}
			else if (o is Component comp) {
				if (comp is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
				comp.destroyed = true;
				comp.gameObject?.components.Remove(comp);
			}
			else o.destroyed = true;
		}

		// Copies the hierarchy of a GameObject (or of a component's object) into the scene; Awake at once.
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation) {
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject root = Copy(src.transform, null, map);
			root.name = src.name + "(Clone)";
			root.transform.position = position ?? src.transform.position;
			root.transform.rotation = rotation ?? src.transform.rotation;
			foreach (KeyValuePair<Object, Object> kv in map)
				if (kv.Key is Component from && !(from is Transform)) CopyFields(from, (Component)kv.Value, map);
			foreach (MonoBehaviour mb in map.Values.OfType<MonoBehaviour>().ToArray()) if (!mb.destroyed) Awake(mb);
			return map[original];
		}

		static GameObject Copy(Transform from, Transform parent, Dictionary<Object, Object> map) {
			var go = new GameObject(from.gameObject.name) { tag = from.gameObject.tag };
			map[from.gameObject] = go;
			map[from] = go.transform;
			go.transform.parent = parent;
			go.transform.localPosition = from.localPosition;
			go.transform.localRotation = from.localRotation;
			foreach (Component c in from.gameObject.components) {
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType());
				go.Attach(copy);
				if (copy is MonoBehaviour mb) mb.createdFrame = frame;
				map[c] = copy;
			}
			foreach (Transform child in from.children) Copy(child, go.transform, map);
			return go;
		}

		// All instance fields through the base types (engine bookkeeping excluded), remapped.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
			// Every instance field is copied, private and unserialized ones included, where
			// Unity's Instantiate copies only serialized fields.
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType) {
				if (t == typeof(MonoBehaviour)) continue;
				foreach (FieldInfo f in t.GetFields(Declared))
					f.SetValue(to, Remap(f.GetValue(from), map));
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map) {
			// Each Material held in a field becomes a new copy, while Unity's Instantiate leaves
			// references to assets outside the copied hierarchy shared.
			if (value is Material m) return new Material(m);
			if (value is Object o && map.TryGetValue(o, out Object copy)) return copy;
			if (value is Array a && !a.GetType().GetElementType().IsValueType) {
				Array b = (Array)a.Clone();
				for (int i = 0; i < b.Length; i++) b.SetValue(Remap(b.GetValue(i), map), i);
				return b;
			}
			return value;
		}
	}
}
