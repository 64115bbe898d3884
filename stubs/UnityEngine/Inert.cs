// Stand-in for the Unity engine's audio, animation, particles, renderers, cameras, lights and physics: inert placeholders that keep their settings and play nothing (clips have no length; an audio source logs what it is asked to play or stop).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Once = 1, Loop = 2 }

	public class AudioSource : Behaviour
	{
		bool playing, paused;
		float startTime;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool ignoreListenerVolume { get; set; }
		public bool isPlaying => playing && !paused && (loop || Time.time < startTime + (clip != null ? clip.length : 0f));
		public void Play() { playing = true; paused = false; startTime = Time.time; Debug.Log("[AudioSource] " + name + " plays " + (clip != null ? clip.name : "nothing") + (loop ? " (loop)" : "") + " at volume " + volume); }
		public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
		public void PlayOneShot(AudioClip clip, float volumeScale) { Debug.Log("[AudioSource] " + name + " plays " + (clip != null ? clip.name : "nothing") + " once at volume " + volume * volumeScale); }
		public void Stop() { if (playing) Debug.Log("[AudioSource] " + name + " stops " + (clip != null ? clip.name : "nothing")); playing = false; paused = false; }
		public void Pause() => paused = true;
		public void UnPause() => paused = false;
	}

	public class AnimationState
	{
		internal AnimationClip clip;
		public string name { get; internal set; }
		public float speed { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
		public float length => clip != null ? clip.length : 0f;
	}

	public class Animation : Behaviour, IEnumerable
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		AnimationState current;
		float startTime;
		public AnimationClip clip { get; set; }
		public WrapMode wrapMode { get; set; }
		public AnimationState this[string name]
		{
			get
			{
				// Any name makes a new state on first use, so Play never fails for an unknown
				// name; Unity gives null here and Play returns false.
				if (!states.TryGetValue(name, out var s)) states[name] = s = new AnimationState { name = name, clip = new AnimationClip { name = name } };
				return s;
			}
		}
		public IEnumerator GetEnumerator() => states.Values.ToList().GetEnumerator();
		public bool isPlaying => current != null && ((current.wrapMode == WrapMode.Loop || wrapMode == WrapMode.Loop) || Time.time < startTime + current.length);
		public bool Play() => Play(clip != null ? clip.name : null);
		public bool Play(string animation)
		{
			if (animation == null) return false;
			current = this[animation];
			startTime = Time.time;
			return true;
		}
		public void CrossFade(string animation) => Play(animation);
		/// <summary>
		/// Switches at once with no blend, unlike Unity, which fades over fadeLength.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) => Play(animation);
		public AnimationState PlayQueued(string animation)
		{
			// Does nothing while something plays, whereas Unity queues the clip to follow.
			if (!isPlaying) Play(animation);
			return this[animation];
		}
		public void Rewind() => startTime = Time.time;
		public void Rewind(string name) { if (current != null && current.name == name) startTime = Time.time; }
		public void Stop() => current = null;
		public void Stop(string name) { if (current != null && current.name == name) current = null; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, int> integers = new Dictionary<string, int>();
		public void SetInteger(string name, int value) => integers[name] = value;
	}

	public class ParticleSystem : Component
	{
		public struct MainModule
		{
			internal ParticleSystem system;
			public float duration => system.duration;
		}
		public MainModule main => new MainModule { system = this };
		public float duration { get; set; } = 5f;
		public float startDelay { get; set; }
	}

	public class Renderer : Component
	{
		Material mat;
		public Material sharedMaterial { get; set; } = new Material();
		public Material material { get => mat ?? (mat = new Material(sharedMaterial)); set => mat = value; }
		public Material[] materials { get => new[] { material }; set => mat = value.FirstOrDefault(); }
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }
	}

	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;
	}

	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; } = new Mesh();
	}

	public class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
	}

	public class Camera : Behaviour
	{
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
		public float orthographicSize { get; set; } = 5f;
		public RenderTexture targetTexture { get; set; }
		/// <summary>
		/// Draws nothing, unlike Unity.
		/// </summary>
		public void Render() { }

		float aspect => Screen.height == 0 ? 1f : (float)Screen.width / Screen.height;
		/// <summary>
		/// Always an orthographic mapping; Unity also handles perspective cameras.
		/// </summary>
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 d = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(d.x / (2f * orthographicSize * aspect) + 0.5f, d.y / (2f * orthographicSize) + 0.5f, d.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			var d = new Vector3((v.x - 0.5f) * 2f * orthographicSize * aspect, (v.y - 0.5f) * 2f * orthographicSize, v.z);
			return transform.position + transform.rotation * d;
		}
		public Ray ScreenPointToRay(Vector3 pos)
		{
			var origin = ViewportToWorldPoint(new Vector3(pos.x / Screen.width, pos.y / Screen.height, 0f));
			return new Ray(origin, transform.forward);
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(transform.lossyScale, size));
	}

	public class Rigidbody : Component { }

	public class Collision
	{
		public Rigidbody rigidbody { get; internal set; }
		public Vector3 relativeVelocity { get; internal set; }
	}

	public struct Ray
	{
		public Vector3 origin { get; set; }
		public Vector3 direction { get; set; }
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
	}

	public static class Physics
	{
		/// <summary>
		/// Tests only each collider's bounds box, not its shape as Unity does, and a ray starting
		/// inside a box hits it at distance 0, where Unity reports no hit.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default;
			float best = maxDistance;
			foreach (var c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.enabled || ((1 << c.gameObject.layer) & layerMask) == 0) continue;
				var b = c.bounds;
				if (Hit(ray, b.min, b.max, out float d) && d <= best)
				{
					best = d;
					hitInfo = new RaycastHit { collider = c };
				}
			}
			return hitInfo.collider != null;
		}

		static bool Hit(Ray r, Vector3 lo, Vector3 hi, out float dist)
		{
			float tmin = 0f, tmax = float.PositiveInfinity;
			float[] o = { r.origin.x, r.origin.y, r.origin.z }, d = { r.direction.x, r.direction.y, r.direction.z };
			float[] l = { lo.x, lo.y, lo.z }, h = { hi.x, hi.y, hi.z };
			for (int i = 0; i < 3; i++)
			{
				if (System.Math.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < l[i] || o[i] > h[i]) { dist = 0; return false; }
					continue;
				}
				float t1 = (l[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
				if (t1 > t2) { var t = t1; t1 = t2; t2 = t; }
				tmin = System.Math.Max(tmin, t1);
				tmax = System.Math.Min(tmax, t2);
				if (tmin > tmax) { dist = 0; return false; }
			}
			dist = tmin;
			return true;
		}
	}
}
