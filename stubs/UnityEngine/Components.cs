// Stands in for the game engine (UnityEngine): built-in components (collider, camera, animation, audio, UI image) and assets.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	// A box in world space at the object's position: center and size are local, scaled by the object's scale.
	public class Collider : Component
	{
		bool m_enabled = true;
		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		/// <summary>
		/// In the engine, center and size belong to BoxCollider, and the box turns with its object;
		/// here every collider is a box whose sides stay on the world axes, so only the center
		/// follows the rotation.
		/// </summary>
		void Box(out Vector3 c, out Vector3 half)
		{
			c = transform.TransformPoint(center);
			Vector3 s = Vector3.Scale(size, transform.lossyScale);
			half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f;
		}

		internal bool Overlaps(Collider other)
		{
			Box(out Vector3 c1, out Vector3 h1);
			other.Box(out Vector3 c2, out Vector3 h2);
			return Math.Abs(c1.x - c2.x) <= h1.x + h2.x && Math.Abs(c1.y - c2.y) <= h1.y + h2.y && Math.Abs(c1.z - c2.z) <= h1.z + h2.z;
		}

		// distance along the (unit) ray to the box, or -1; a ray starting inside the box does not hit it
		internal float RayDistance(Vector3 o, Vector3 d)
		{
			Box(out Vector3 c, out Vector3 h);
			float near = float.MinValue, far = float.MaxValue;
			float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, lo = { c.x - h.x, c.y - h.y, c.z - h.z }, hi = { c.x + h.x, c.y + h.y, c.z + h.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dd[i]) < 1e-9f)
				{
					if (oo[i] < lo[i] || oo[i] > hi[i]) return -1f;
					continue;
				}
				float t1 = (lo[i] - oo[i]) / dd[i], t2 = (hi[i] - oo[i]) / dd[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far && near >= 0f ? near : -1f;
		}
	}

	public struct RaycastHit
	{
		Collider m_collider;
		internal RaycastHit(Collider c, float distance, Vector3 point) { m_collider = c; this.distance = distance; this.point = point; }
		public Transform transform { get { return m_collider is null ? null : m_collider.transform; } }
		public Collider collider { get { return m_collider; } }
		public float distance;
		public Vector3 point;
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Engine.Raycast(origin, direction, out hitInfo); }
	}

	public class Camera : Behaviour { }

	public class Animator : Behaviour { }

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationClip : Object
	{
		public float length;
	}

	public class AnimationState
	{
		internal AnimationClip m_clip;
		public float speed = 1f;
	}

	// Named clips that play for their length in game time (Loop keeps playing). The host adds clips with AddClip.
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
		string m_playing;
		double m_startTime;
		bool m_loop;

		public WrapMode wrapMode { get; set; }

		// host-facing: give the animation a clip of that length (seconds)
		public void AddClip(string name, float length)
		{
			AnimationClip clip = new AnimationClip();
			clip.name = name;
			clip.length = length;
			m_states[name] = new AnimationState { m_clip = clip };
		}

		public AnimationState this[string name] { get { m_states.TryGetValue(name, out AnimationState s); return s; } }
		public AnimationClip GetClip(string name) { return m_states.TryGetValue(name, out AnimationState s) ? s.m_clip : null; }

		public bool IsPlaying(string name)
		{
			if (m_playing != name || !m_states.TryGetValue(name, out AnimationState s)) return false;
			return m_loop || (Engine.s_time - m_startTime) * s.speed < s.m_clip.length;
		}
		public bool isPlaying { get { return m_playing != null && IsPlaying(m_playing); } }

		public bool Play(string animation)
		{
			if (!m_states.ContainsKey(animation)) return false;
			m_playing = animation;
			m_startTime = Engine.s_time;
			// Only Loop keeps a clip going here; PingPong ends after one length, where the engine
			// keeps playing it back and forth.
			m_loop = wrapMode == WrapMode.Loop;
			return true;
		}
		/// <summary>
		/// There is no blend: fadeLength is ignored and the clip simply starts, while the engine
		/// fades over that time.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		internal override void OnCloned()
		{
			Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
			foreach (KeyValuePair<string, AnimationState> p in m_states) states[p.Key] = new AnimationState { m_clip = p.Value.m_clip, speed = p.Value.speed };
			m_states = states;
			m_playing = null;
		}
	}

	public class AudioClip : Object { }

	// State only: nothing is heard.
	public class AudioSource : Behaviour
	{
		public bool mute { get; set; }
		public bool loop { get; set; }
		public float time { get; set; }
		public AudioClip clip { get; set; }
		// on by default, as in the engine: the clip starts when the source awakes
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop or Pause, even for a clip that does not loop; the engine
		/// clears it when such a clip reaches its end.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; time = 0f; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { }
	}

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		internal Texture2D() : this(1, 1) { }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		/// <summary>
		/// rect and pivot are ignored and only the texture is kept; the engine's sprite keeps both.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { Sprite s = new Sprite(); s.texture = texture; return s; }
	}

	public class Material : Object
	{
		public Texture mainTexture { get; set; }
	}

	public class TextAsset : Object
	{
		byte[] m_bytes;
		internal TextAsset(string name, byte[] bytes) { this.name = name; m_bytes = bytes; }
		internal TextAsset() : this("", new byte[0]) { }
		public byte[] bytes { get { return m_bytes; } }
		public string text { get { return Encoding.UTF8.GetString(m_bytes); } }
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite { get; set; }
	}
}
