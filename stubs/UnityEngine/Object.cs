// Stand-in for the Unity engine (headless): objects, components, transforms and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		/// <summary>
		/// Copies the original's object with its children, their offsets from the root and their
		/// components' fields ([NonSerialized] ones not), then runs Awake on the copy.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Engine.holding++;
			GameObject copy = source.Copy(position - source.transform.position);
			Engine.holding--;
			copy.transform.rotation = rotation;
			Engine.Wake();
			return original is GameObject ? copy : copy.components[source.components.IndexOf((Component)original)];
		}

		/// <summary>
		/// The object goes at the end of the frame in which the delay runs out.
		/// </summary>
		public static void Destroy(Object obj, float seconds = 0) {
			// Only a GameObject can be destroyed in this stub: passing a component throws
			// InvalidCastException, while Unity removes just that component.
			Engine.destroys.Add(((GameObject)obj, Time.time + seconds));
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		public bool active = true;
		public readonly Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool inScene = true;

		public GameObject(string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.scene.Add(this);
		}

		public static GameObject Find(string name) => Engine.scene.Find(g => g.active && g.name == name);
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) => Engine.scene.Find(g => g.active && g.tag == tag);

		public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

		Component Attach(Component c) {
			c.gameObject = this;
			components.Add(c);
			Engine.awake.Add(c);
			Engine.Wake();
			return c;
		}

		/// <summary>
		/// Takes this object and its children out of the level: a prefab, never found, woken or run.
		/// </summary>
		public void AsPrefab() => Engine.Remove(this);

		internal GameObject Copy(Vector3 offset) {
			GameObject g = new GameObject(name) { tag = tag, layer = layer, active = active };
			g.transform.position = transform.position + offset;
			g.transform.rotation = transform.rotation;
			g.transform.localScale = transform.localScale;
			foreach (Transform t in transform) t.gameObject.Copy(offset).transform.parent = g.transform;
			foreach (Component c in components) {
				Component n = (Component)Activator.CreateInstance(c.GetType());
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType) {
					// Private fields without [NonSerialized] are copied too in this stub, while
					// Unity's Instantiate copies only public or [SerializeField] fields.
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (!f.IsDefined(typeof(NonSerializedAttribute))) f.SetValue(n, f.GetValue(c));
					}
				}
				g.Attach(n);
			}
			return g;
		}

		public void SetActiveRecursively(bool state) {
			active = state;
			foreach (Transform t in transform) t.gameObject.SetActiveRecursively(state);
		}

		public T GetComponent<T>() where T : class => components.Find(c => c is T) as T;

		/// <summary>
		/// Inactive children are searched too in this stub, while Unity's GetComponentInChildren
		/// skips inactive objects by default.
		/// </summary>
		public T GetComponentInChildren<T>() where T : class {
			T found = GetComponent<T>();
			foreach (Transform t in transform) found ??= t.gameObject.GetComponentInChildren<T>();
			return found;
		}

		public bool CompareTag(string tag) => this.tag == tag;
		public GUIText guiText => GetComponent<GUIText>();
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public bool CompareTag(string tag) => gameObject.CompareTag(tag);
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
		public Renderer renderer => GetComponent<Renderer>();
		public Camera camera => GetComponent<Camera>();
		public GUIText guiText => GetComponent<GUIText>();
		public GUITexture guiTexture => GetComponent<GUITexture>();
		public AudioSource audio => GetComponent<AudioSource>();
		public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool started;

		/// <summary>
		/// Runs the routine to its first yield; the engine steps it on while this script is enabled
		/// and its object active.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine c = new Coroutine { owner = this, routine = routine };
			c.Step();
			if (!c.done) Engine.coroutines.Add(c);
			return c;
		}
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		float wakeAt;
		Coroutine waitFor;

		internal bool Ready => (waitFor == null || waitFor.done) && Time.time + 1e-4f >= wakeAt;

		internal void Step() {
			done = !routine.MoveNext();
			waitFor = routine.Current as Coroutine;
			wakeAt = routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public enum Space { World, Self }

	/// <summary>
	/// World position, rotation and scale; children do not follow their parent.
	/// </summary>
	public class Transform : Component, IEnumerable {
		public Vector3 position;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();

		public Transform parent {
			get => parentTransform;
			set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
		}
		public Vector3 forward { get => rotation.forward; set => rotation = Quaternion.LookRotation(value); }
		public Transform Find(string name) => children.Find(t => t.gameObject.name == name);
		public Transform FindChild(string name) => Find(name);
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z), this);
		public void Translate(Vector3 translation, Space relativeTo) => Translate(translation, relativeTo == Space.Self ? this : null);
		public void Translate(Vector3 translation, Transform relativeTo) => position += relativeTo == null ? translation : relativeTo.rotation * translation;

		/// <summary>
		/// Turns the rotation by angle degrees around a world axis through the object.
		/// </summary>
		public void RotateAround(Vector3 axis, float angle) {
			axis.Normalize();
			float cos = MathF.Cos(angle * MathF.PI / 180), sin = MathF.Sin(angle * MathF.PI / 180);
			Vector3 Turn(Vector3 v) => v * cos + Vector3.Cross(axis, v) * sin + axis * (Vector3.Dot(axis, v) * (1 - cos));
			rotation = new Quaternion(Turn(rotation.right), Turn(rotation.up), Turn(rotation.forward));
		}
		public void RotateAroundLocal(Vector3 axis, float angle) => RotateAround(rotation * axis, angle);
		public Vector3 TransformDirection(float x, float y, float z) => rotation * new Vector3(x, y, z);
		public Vector3 TransformPoint(Vector3 point) => position + rotation * point;
	}
}
