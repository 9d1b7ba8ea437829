// Stands in for the game engine (UnityEngine): objects, game objects, components, behaviours and transforms.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		string m_name = "";
		internal bool m_destroyed;
		internal int m_id = Engine.NextId();

		public virtual string name { get { return m_name; } set { m_name = value; } }

		// destroyed objects compare equal to null, as in the engine
		public static bool operator ==(Object x, Object y)
		{
			if (x is null) return y is null || y.m_destroyed;
			if (y is null) return x.m_destroyed;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object exists) { return !(exists is null) && !exists.m_destroyed; }
		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other is null && m_destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
		public static void DontDestroyOnLoad(Object target) { Engine.DontDestroyOnLoad(target); }
		public static Object FindObjectOfType(Type type) { Object[] all = Engine.FindObjectsOfType(type, true); return all.Length > 0 ? all[0] : null; }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type) { return Engine.FindObjectsOfType(type, false); }
		public static Object Instantiate(Object original) { return Engine.Instantiate(original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate(original, true, position, rotation); }

		internal Object ShallowCopy() { Object o = (Object)MemberwiseClone(); o.m_id = Engine.NextId(); o.m_destroyed = false; return o; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal readonly bool m_asset;
		internal bool m_activeSelf = true;
		internal bool m_keepOnLoad;
		readonly Transform m_transform;

		public GameObject(string name)
		{
			this.name = name;
			m_asset = Engine.BuildingAsset;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			Engine.Register(this);
		}
		public GameObject() : this("New Game Object") { }

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any int is stored and read back here. Unity accepts only layers 0 to 31 and logs an
		/// error for any other value.
		/// </summary>
		public int layer { get; set; }

		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; !(t is null); t = t.m_parent)
					if (!t.m_gameObject.m_activeSelf) return false;
				return true;
			}
		}
		// the old engine property: reads as activeInHierarchy, sets like SetActive
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		internal bool Live { get { return !m_asset && !m_destroyed && activeInHierarchy; } }

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			m_activeSelf = value;
			Engine.Refresh(this);
		}
		public void SetActiveRecursively(bool state)
		{
			foreach (GameObject go in Engine.Subtree(this)) go.m_activeSelf = state;
			Engine.Refresh(this);
		}

		public static GameObject Find(string name) { return Engine.Find(name); }

		public T GetComponent<T>()
		{
			foreach (Component c in m_components) if (c is T t && !c.m_destroyed) return t;
			return default(T);
		}
		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_components) if (c is T t && !c.m_destroyed) list.Add(t);
			return list.ToArray();
		}
		// like the engine: only objects active in the hierarchy are searched
		public T GetComponentInChildren<T>()
		{
			foreach (GameObject go in Engine.Subtree(this))
			{
				if (!go.activeInHierarchy) continue;
				T t = go.GetComponent<T>();
				if (t != null) return t;
			}
			return default(T);
		}
		public T[] GetComponentsInChildren<T>()
		{
			List<T> list = new List<T>();
			foreach (GameObject go in Engine.Subtree(this))
				if (go.activeInHierarchy) list.AddRange(go.GetComponents<T>());
			return list.ToArray();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return m_transform;
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Engine.Attach(this, c);
			return c;
		}

		public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, null, false, true); }
		public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, value, true, true); }
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool m_awoken, m_enabledState, m_started;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public override string name { get { return m_gameObject is null ? base.name : m_gameObject.name; } set { if (m_gameObject is null) base.name = value; else m_gameObject.name = value; } }

		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }

		// state the copy of Instantiate must not share
		internal virtual void OnCloned() { }
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;
		public bool enabled
		{
			get { return m_enabled; }
			set { if (m_enabled == value) return; m_enabled = value; Engine.RefreshComponent(this); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this); }
		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal bool m_done;
		internal object m_wait;          // what the routine last yielded
		internal double m_waitUntil;     // for WaitForSeconds, in game time
		internal int m_lastFrame;        // the frame it last ran in
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		Vector3 m_localPosition = Vector3.zero;
		Vector3 m_localScale = Vector3.one;
		Quaternion m_localRotation = Quaternion.identity;

		internal Transform() { }

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
		public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return m_parent is null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = m_parent is null ? value : m_parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_parent is null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = m_parent is null ? value : m_parent.rotation.inverse * value; }
		}
		internal Vector3 lossyScale { get { return m_parent is null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); } }

		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
			return m_parent is null ? v : m_parent.TransformPoint(v);
		}
		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = m_parent is null ? p : m_parent.InverseTransformPoint(p);
			return Vector3.Scale(Inverse(m_localScale), m_localRotation.inverse * (v - m_localPosition));
		}
		static Vector3 Inverse(Vector3 s) { return new Vector3(s.x == 0f ? 0f : 1f / s.x, s.y == 0f ? 0f : 1f / s.y, s.z == 0f ? 0f : 1f / s.z); }

		// setting the parent keeps the world position, rotation and scale, as in the engine
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				if (ReferenceEquals(m_parent, value)) return;
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				SetParentRaw(value);
				position = pos;
				rotation = rot;
				m_localScale = m_parent is null ? scale : Vector3.Scale(scale, Inverse(m_parent.lossyScale));
				Engine.Refresh(m_gameObject);
			}
		}
		internal void SetParentRaw(Transform p)
		{
			if (!(m_parent is null)) m_parent.m_children.Remove(this);
			m_parent = p;
			if (!(p is null)) p.m_children.Add(this);
		}
		internal Transform root { get { Transform t = this; while (!(t.m_parent is null)) t = t.m_parent; return t; } }

		public int childCount { get { return m_children.Count; } }
		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException here. Unity throws
		/// its own exception for a transform child out of bounds.
		/// </summary>
		public Transform GetChild(int index) { return m_children[index]; }
		public IEnumerator GetEnumerator() { return new List<Transform>(m_children).GetEnumerator(); }

		// by name or by path "a/b/c"; inactive children are found too
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform c in t.m_children) if (c.m_gameObject.name == part) { next = c; break; }
				if (next is null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		public void Translate(Vector3 translation) { position = position + rotation * translation; }
		public void Translate(float x, float y, float z, Transform relativeTo)
		{
			Vector3 v = new Vector3(x, y, z);
			position = position + (relativeTo ? relativeTo.rotation * v : v);
		}
		public void Rotate(float xAngle, float yAngle, float zAngle) { m_localRotation = m_localRotation * Quaternion.Euler(xAngle, yAngle, zAngle); }
	}
}
