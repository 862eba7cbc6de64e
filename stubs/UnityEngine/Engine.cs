// Stand-in for the Unity engine (headless): time, input, level loading, player prefs and the frame
// loop that the host runs (Engine).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; } = .05f;
		public static float timeSinceLevelLoad { get; internal set; }
	}

	/// <summary>
	/// The host sets the axes and presses the buttons; a press is down for one frame.
	/// </summary>
	public static class Input {
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly HashSet<string> pressed = new HashSet<string>();
		public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
		public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);
		public static void SetAxis(string axisName, float value) => axes[axisName] = value;
		public static void PressButton(string buttonName) => pressed.Add(buttonName);
	}

	public static class Application {
		/// <summary>
		/// The level loads at the end of the frame, built by the loader that the host gave Engine.Start.
		/// </summary>
		public static void LoadLevel(int index) => Engine.level = index;
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
	}

	/// <summary>
	/// Each key is a file in folder, so the values outlive a run.
	/// </summary>
	public static class PlayerPrefs {
		public static string folder = "PlayerPrefs";
		public static string GetString(string key, string defaultValue) => File.Exists(Path.Combine(folder, key)) ? File.ReadAllText(Path.Combine(folder, key)) : defaultValue;
		public static void SetString(string key, string value) {
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, key), value);
		}
	}

	/// <summary>
	/// The host's side of the engine: it loads a level and runs fixed steps of Time.deltaTime.
	/// </summary>
	public static class Engine {
		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<Component> awake = new List<Component>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<(GameObject, float)> destroys = new List<(GameObject, float)>();
		internal static int holding, level = -1;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static Action<int> loader;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>
		/// Time starts at zero and level 0 is built with the loader, which also builds it again on
		/// each Application.LoadLevel.
		/// </summary>
		public static void Start(Action<int> levelLoader) {
			loader = levelLoader;
			Time.time = 0;
			Input.axes.Clear();
			Load(0);
		}

		public static void Step() {
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			MonoBehaviour[] live = Scripts().Where(Runs).ToArray();
			foreach (MonoBehaviour b in live.Where(b => !b.started)) {
				b.started = true;
				Send(b, "Start");
			}
			foreach (MonoBehaviour b in live.Where(Runs)) Send(b, "Update");
			foreach (Coroutine c in coroutines.ToArray()) {
				if (Runs(c.owner) && c.Ready) c.Step();
				if (c.done || !c.owner.gameObject.inScene) coroutines.Remove(c);
			}
			foreach (MonoBehaviour b in live.Where(Runs)) Send(b, "LateUpdate");
			Physics();
			foreach ((GameObject g, float at) in destroys.ToArray()) {
				if (at > Time.time + 1e-4f) continue;
				destroys.Remove((g, at));
				Remove(g);
			}
			Input.pressed.Clear();
			if (level >= 0) Load(level);
		}

		public static void Quit() {
			foreach (MonoBehaviour b in Scripts().ToArray()) Send(b, "OnApplicationQuit");
		}

		static void Load(int index) {
			foreach (GameObject g in scene.ToArray()) g.inScene = false;
			scene.Clear();
			coroutines.Clear();
			destroys.Clear();
			touching.Clear();
			level = -1;
			Time.timeSinceLevelLoad = 0;
			holding++;
			loader(index);
			holding--;
			Wake();
		}

		internal static void Wake() {
			if (holding > 0) return;
			Component[] woken = awake.ToArray();
			awake.Clear();
			foreach (Component c in woken) if (c.gameObject.inScene) Send(c, "Awake");
		}

		internal static void Remove(GameObject g) {
			g.inScene = false;
			scene.Remove(g);
			foreach (Transform t in g.transform) Remove(t.gameObject);
		}

		static IEnumerable<MonoBehaviour> Scripts() => scene.SelectMany(g => g.components).OfType<MonoBehaviour>();
		static bool Runs(MonoBehaviour b) => b.enabled && b.gameObject.active && b.gameObject.inScene;

		/// <summary>
		/// Each pair of spheres that begins to overlap: OnTriggerEnter if either is a trigger, else
		/// OnCollisionEnter, to both objects' scripts.
		/// </summary>
		static void Physics() {
			Collider[] all = scene.Where(g => g.active).SelectMany(g => g.components).OfType<Collider>().ToArray();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Length; i++) {
				for (int j = i + 1; j < all.Length; j++) {
					Collider a = all[i], b = all[j];
					float reach = a.size + b.size;
					if (a.gameObject == b.gameObject || (a.transform.position - b.transform.position).sqrMagnitude >= reach * reach) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					if (a.isTrigger || b.isTrigger) {
						SendAll(a.gameObject, "OnTriggerEnter", b);
						SendAll(b.gameObject, "OnTriggerEnter", a);
					} else {
						SendAll(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
						SendAll(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
					}
				}
			}
			touching = now;
		}

		static void SendAll(GameObject g, string message, object arg) {
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray()) Send(b, message, arg);
		}

		static void Send(Component c, string message, object arg = null) {
			if (!methods.TryGetValue((c.GetType(), message), out MethodInfo m)) {
				methods[(c.GetType(), message)] = m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
		}
	}
}
