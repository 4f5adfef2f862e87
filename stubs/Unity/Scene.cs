// Stand-in for Unity's scene components. Nothing is rendered or heard here: renderers, materials and
// audio keep the state that the scripts set and read; Camera casts rays; Physics.Raycast tests box and
// sphere colliders; Animation samples keyframed local poses of a child as game time passes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object { }
	/// <summary>
	/// The width and height are ignored in this stub; Unity's Texture2D takes them as its size.
	/// </summary>
	public class Texture2D : Texture { public Texture2D(int width, int height) { } }
	public class Sprite : Object { }
	public class Mesh : Object { }
	public class Font : Object { public Font() { } public Font(string name) { this.name = name; } }

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		public static Shader Find(string name)
		{
			// Any name gives a shader here, made on first request; Unity's Shader.Find returns
			// null for a shader it cannot find.
			if (!shaders.TryGetValue(name, out Shader s)) shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		public Shader shader;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = Vector2.one;

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { name = source.name; shader = source.shader; CopyPropertiesFromMaterial(source); }

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Color GetColor(string property) => colors.TryGetValue(property, out Color c) ? c : Color.white;
		public bool HasProperty(string property) => colors.ContainsKey(property) || floats.ContainsKey(property);
		public void SetColor(string property, Color c) => colors[property] = c;
		public float GetFloat(string property) => floats.TryGetValue(property, out float f) ? f : 0;
		public void SetFloat(string property, float f) => floats[property] = f;
		public void CopyPropertiesFromMaterial(Material m)
		{
			colors = new Dictionary<string, Color>(m.colors);
			floats = new Dictionary<string, float>(m.floats);
			mainTextureOffset = m.mainTextureOffset;
			mainTextureScale = m.mainTextureScale;
		}
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor;
		public static float fogDensity;
		public static Material skybox;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		[NonSerialized] bool ownMaterial;

		// The first use gives this renderer its own copy of the material, as Unity does.
		public Material material
		{
			get
			{
				if (!ownMaterial && sharedMaterial != null) { sharedMaterial = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" }; ownMaterial = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; ownMaterial = false; }
		}
	}
	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { public float time = 5; }
	public class MeshFilter : Component { public Mesh mesh; }
	public class TextMesh : Component { public string text; public Color color = Color.white; }

	public class AudioClip : Object
	{
		public float length;
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, length = (float)lengthSamples / frequency };
	}

	// Plays in real time, as sound does whatever the time scale; isPlaying lasts the clip's length.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop;
		[NonSerialized] bool playing, paused;
		[NonSerialized] float started, pausedAt;

		public void Play() { playing = clip != null; paused = false; started = Time.realtimeSinceStartup; }
		public void Stop() { playing = paused = false; }
		public void Pause() { if (isPlaying) { paused = true; pausedAt = Time.realtimeSinceStartup; } }
		public void UnPause() { if (paused) { paused = false; started += Time.realtimeSinceStartup - pausedAt; } }
		public bool isPlaying => playing && !paused && (loop || (Time.realtimeSinceStartup - started) * Math.Abs(pitch) < clip.length);
	}

	public class AudioLowPassFilter : Behaviour { public float cutoffFrequency = 5000; }

	[Serializable]
	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time, speed = 1;
		public bool enabled;
	}

	public class AnimationClip : Object
	{
		public float length;
		internal readonly List<(string path, float time, Vector3 position, Quaternion rotation)> keys = new List<(string, float, Vector3, Quaternion)>();

		// The stand-in's way to key a clip: the local pose of the child at path, at a time; the clip loops.
		public void AddPoseKey(string path, float time, Vector3 localPosition, Quaternion localRotation)
		{
			keys.Add((path, time, localPosition, localRotation));
			length = Math.Max(length, time);
		}
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public List<AnimationState> states;

		/// <summary>
		/// A name already in use adds a second state that the indexer never reaches; Unity's
		/// AddClip replaces the clip of that name.
		/// </summary>
		public void AddClip(AnimationClip clip, string newName) => states.Add(new AnimationState { name = newName, clip = clip });
		public AnimationState this[string name] => states.FirstOrDefault(s => s.name == name);

		// Plays the default clip; a clip that is already playing goes on from where it is.
		public bool Play()
		{
			AnimationState state = states.FirstOrDefault(s => s.clip == clip);
			if (state == null) return false;
			// Other enabled states stay enabled, whereas Unity's Play stops other animations in
			// the same layer by default.
			state.enabled = true;
			return true;
		}

		internal void Advance(float deltaTime)
		{
			foreach (AnimationState s in states.Where(s => s.enabled && s.clip.length > 0))
			{
				s.time += deltaTime * s.speed;
				float t = Mathf.Repeat(s.time, s.clip.length);
				foreach (var path in s.clip.keys.GroupBy(k => k.path))
				{
					Transform target = transform.Find(path.Key);
					if (target == null) continue;
					var keys = path.OrderBy(k => k.time).ToList();
					int i = Math.Max(0, keys.FindLastIndex(k => k.time <= t));
					var a = keys[i];
					var b = keys[Math.Min(i + 1, keys.Count - 1)];
					float f = b.time > a.time ? (t - a.time) / (b.time - a.time) : 0;
					target.localPosition = Vector3.Lerp(a.position, b.position, f);
					target.localRotation = Quaternion.Lerp(a.rotation, b.rotation, f);
				}
			}
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60, nearClipPlane = 0.3f;

		public static Camera main => PlayerLoop.cameras
			.FirstOrDefault(c => c && c.tag == "MainCamera" && c.isActiveAndEnabled && c.gameObject.inScene);

		public Ray ScreenPointToRay(Vector3 p)
		{
			float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2), aspect = (float)Screen.width / Screen.height;
			var local = new Vector3((p.x / Screen.width * 2 - 1) * h * aspect, (p.y / Screen.height * 2 - 1) * h, 1);
			Vector3 dir = transform.TransformDirection(local);
			return new Ray(transform.position + dir * nearClipPlane, dir);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 center;
		// The distance along the ray to where it enters this shape (given in local space), or -1.
		internal virtual float Enter(Vector3 o, Vector3 d) => -1;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override float Enter(Vector3 o, Vector3 d)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] os = { o.x - center.x, o.y - center.y, o.z - center.z }, ds = { d.x, d.y, d.z }, half = { size.x / 2, size.y / 2, size.z / 2 };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-9f) { if (Math.Abs(os[i]) > half[i]) return -1; continue; }
				float t1 = (-half[i] - os[i]) / ds[i], t2 = (half[i] - os[i]) / ds[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far && near >= 0 ? near : -1;
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override float Enter(Vector3 o, Vector3 d)
		{
			Vector3 m = o - center;
			float a = Vector3.Dot(d, d), b = 2 * Vector3.Dot(m, d), c = Vector3.Dot(m, m) - radius * radius, disc = b * b - 4 * a * c;
			if (disc < 0) return -1;
			float t = (-b - (float)Math.Sqrt(disc)) / (2 * a);
			return t >= 0 ? t : -1;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform => collider.transform;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);

		// The nearest enabled collider of an active object on the mask's layers that the ray enters from outside.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit { distance = float.PositiveInfinity };
			foreach (Collider c in PlayerLoop.colliders)
			{
				if (!c || !c.enabled || !c.gameObject.inScene || (layerMask & (1 << c.gameObject.layer)) == 0 || !c.gameObject.activeInHierarchy) continue;
				Matrix4x4 toLocal = c.transform.worldToLocalMatrix;
				float t = c.Enter(toLocal.MultiplyPoint3x4(ray.origin), toLocal.MultiplyVector(ray.direction));
				if (t >= 0 && t <= maxDistance && t < hitInfo.distance)
					hitInfo = new RaycastHit { distance = t, point = ray.GetPoint(t), collider = c };
			}
			return hitInfo.collider != null;
		}
	}
}
