// Stand-in for the Unity engine (headless): the engine's components and assets. They keep what they
// are given; nothing is drawn or played.
using System;

namespace UnityEngine {
	/// <summary>
	/// Orthographic, looking along its forward: orthographicSize is half the screen's height in units.
	/// </summary>
	public class Camera : Behaviour {
		public float orthographicSize = 20;
		public int pixelWidth = 800, pixelHeight = 600;
		public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
		public Vector3 ScreenToWorldPoint(Vector3 p) => transform.TransformPoint(new Vector3(
			(p.x / pixelWidth - .5f) * 2 * orthographicSize * pixelWidth / pixelHeight, (p.y / pixelHeight - .5f) * 2 * orthographicSize, p.z));
	}

	/// <summary>
	/// Like Unity's, reading material gives this renderer its own copy of a shared one.
	/// </summary>
	public class Renderer : Component {
		Material shared;
		[NonSerialized] bool own;
		public Material material {
			get { if (!own && shared != null) { shared = new Material { color = shared.color }; own = true; } return shared; }
			set { shared = value; own = false; }
		}
	}

	public class LineRenderer : Renderer {
		[NonSerialized] public Vector3[] positions = new Vector3[2];
		public float startWidth = 1, endWidth = 1;
		public void SetPosition(int index, Vector3 position) => positions[index] = position;
		public void SetVertexCount(int count) => Array.Resize(ref positions, count);
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	public class Material : Object {
		public Color color;
	}

	/// <summary>
	/// The screen: a change of text is printed with the object's name.
	/// </summary>
	public class GUIText : Behaviour {
		string shown;
		public string text {
			get => shown;
			set { if (value != shown && Engine.holding == 0) Console.WriteLine(gameObject.name + ": " + value); shown = value; }
		}
	}

	public class GUITexture : Behaviour {
		public Rect pixelInset;
		public Texture texture;
	}

	public class TextAsset : Object {
		public string text;
	}

	public class Texture : Object { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public AudioClip played;
		public void PlayOneShot(AudioClip clip) => played = clip;
	}

	public class ParticleEmitter : Component {
		public void Emit() { }
	}

	/// <summary>
	/// A sphere of radius times the largest part of its object's scale.
	/// </summary>
	public class Collider : Component {
		public float radius = .5f;
		public bool isTrigger;
		internal float size => radius * MathF.Max(MathF.Abs(transform.localScale.x), MathF.Max(MathF.Abs(transform.localScale.y), MathF.Abs(transform.localScale.z)));
	}

	public class Collision {
		public GameObject gameObject;
	}
}
