// Stand-in for the Unity engine (UnityEngine): animation, audio, particles, renderers, materials, shaders, textures
// and cameras (orthographic, over a screen of fixed size). Plain: it draws nothing, plays no sound and animates
// nothing; it keeps the state the scripts set (current clip, playing flags, colours, textures, line points, zoom) so
// that it can be read back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Keeps the name of the clip last played or cross-faded to.
	public class Animation : Behaviour
	{
		public string playing { get; private set; }
		public bool IsPlaying(string name) { return playing == name; }
		public void CrossFade(string name, float fadeLength = 0.3f) { playing = name; }
		public void Stop() { playing = null; }
	}

	public class AudioClip : Object { }

	// isPlaying is true from Play until Stop (nothing is heard, so a clip never ends).
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public float minDistance { get; set; } = 1f;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	// Play and Stop act on the particle systems below it too, as in Unity.
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play(bool withChildren = true) { Set(transform, true, withChildren); }
		public void Stop(bool withChildren = true) { Set(transform, false, withChildren); }

		static void Set(Transform t, bool on, bool withChildren)
		{
			foreach (ParticleSystem p in t.gameObject.GetComponents<ParticleSystem>()) p.isPlaying = on;
			if (withChildren) foreach (Transform child in t) Set(child, on, true);
		}
	}

	public class Texture : Object { }

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
		public static void WarmupAllShaders() { }
	}

	// color is the "_Color" property; other colour properties are kept by name.
	public class Material : Object
	{
		internal Renderer owner;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public Material(Shader shader) { this.shader = shader; colors["_Color"] = Color.white; }
		public Material(Material source)
		{
			name = source.name; shader = source.shader; mainTexture = source.mainTexture;
			colors = new Dictionary<string, Color>(source.colors);
		}

		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
		public Color GetColor(string propertyName)
		{
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : new Color(0f, 0f, 0f, 0f);
		}
	}

	// material makes this renderer its own copy of the shared material the first time it is read
	// (a new white material when there is none); sharedMaterial is the one it uses, copy or not.
	public class Renderer : Component
	{
		Material shared;

		public bool enabled { get; set; } = true;
		public Material sharedMaterial { get { return shared; } set { shared = value; } }
		public Material material
		{
			get
			{
				if (shared == null || shared.owner != this)
				{
					shared = shared != null ? new Material(shared) { name = shared.name + " (Instance)" } : new Material((Shader)null);
					shared.owner = this;
				}
				return shared;
			}
			set { shared = value; }
		}
	}

	public class SkinnedMeshRenderer : Renderer { }

	// Keeps the points it is given; positionCount and GetPosition read them back. Colours and widths draw nothing.
	public class LineRenderer : Renderer
	{
		Vector3[] points = new Vector3[0];

		public int positionCount { get { return points.Length; } }

		public void SetVertexCount(int count)
		{
			Vector3[] next = new Vector3[Math.Max(0, count)];
			Array.Copy(points, next, Math.Min(points.Length, next.Length));
			points = next;
		}
		// An index outside the count is ignored (Unity logs an error and draws nothing for it).
		public void SetPosition(int index, Vector3 position) { if (index >= 0 && index < points.Length) points[index] = position; }
		public Vector3 GetPosition(int index) { return points[index]; }
		public void SetColors(Color start, Color end) { }
		public void SetWidth(float start, float end) { }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;

		// The first enabled Camera on an active GameObject tagged "MainCamera", in creation order.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.all)
					if (go.activeInHierarchy && go.tag == "MainCamera")
						foreach (Camera c in go.GetComponents<Camera>())
							if (c.enabled) return c;
				return null;
			}
		}

		// An orthographic camera over a screen of fixed size: orthographicSize is half the screen's height in world
		// units, about the camera's position; a screen point's z is its distance in front of the camera.
		const float ScreenWidth = 1280f, ScreenHeight = 720f;

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float unit = 2f * orthographicSize / ScreenHeight;
			return transform.TransformPoint(new Vector3((p.x - ScreenWidth / 2f) * unit, (p.y - ScreenHeight / 2f) * unit, p.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = transform.InverseTransformPoint(p);
			float unit = 2f * orthographicSize / ScreenHeight;
			return new Vector3(local.x / unit + ScreenWidth / 2f, local.y / unit + ScreenHeight / 2f, local.z);
		}
	}
}
