// Stands in for the game engine (UnityEngine): the frame loop, messages, coroutines, destroys, Instantiate, scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> s_objects = new List<GameObject>();   // scene objects, in creation order
		static int s_ids, s_assetDepth, s_deferDepth;
		internal static int s_frame;
		internal static double s_time, s_realtime;
		internal static float s_deltaTime, s_timeScale = 1f;
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<double, Object>> s_destroys = new List<KeyValuePair<double, Object>>();
		static readonly List<Tuple<double, MonoBehaviour, string>> s_invokes = new List<Tuple<double, MonoBehaviour, string>>();
		static HashSet<long> s_overlaps = new HashSet<long>();
		static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
		internal static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		internal static string s_sceneToLoad, s_currentScene = "";
		internal static HashSet<KeyCode> s_keysNext = new HashSet<KeyCode>(), s_keysNow = new HashSet<KeyCode>(), s_keysBefore = new HashSet<KeyCode>();
		internal static List<string> s_guiNext = new List<string>(), s_guiNow = new List<string>();
		internal static bool s_inOnGUI;
		const double Eps = 1e-6;

		internal static int NextId() { return ++s_ids; }
		internal static bool BuildingAsset { get { return s_assetDepth > 0; } }

		internal static T BuildAsset<T>(Func<T> build)
		{
			s_assetDepth++;
			try { return build(); }
			finally { s_assetDepth--; }
		}

		internal static void Register(GameObject go) { if (!go.m_asset) s_objects.Add(go); }

		internal static void Attach(GameObject go, Component c)
		{
			c.m_gameObject = go;
			go.m_components.Add(c);
			RefreshComponent(c);
		}

		internal static List<GameObject> Subtree(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			AddSubtree(root.transform, list);
			return list;
		}
		static void AddSubtree(Transform t, List<GameObject> list)
		{
			list.Add(t.gameObject);
			foreach (Transform c in t.m_children.ToArray()) AddSubtree(c, list);
		}

		// Awake / OnEnable / OnDisable after a change of active state or enabled
		internal static void Refresh(GameObject go)
		{
			if (s_deferDepth > 0) return;
			foreach (GameObject g in Subtree(go))
				foreach (Component c in g.m_components.ToArray()) RefreshComponent(c);
		}

		internal static void RefreshComponent(Component c)
		{
			if (s_deferDepth > 0 || c.m_gameObject is null) return;
			if (!c.m_awoken && !c.m_destroyed && c.m_gameObject.Live)
			{
				c.m_awoken = true;
				Call(c, "Awake");
				if (c is AudioSource audio && audio.playOnAwake && audio.clip != null) audio.Play();
			}
			bool on = !c.m_destroyed && c.m_gameObject.Live && (!(c is Behaviour b) || b.enabled);
			if (on && !c.m_enabledState) { c.m_enabledState = true; Call(c, "OnEnable"); }
			else if (!on && c.m_enabledState) { c.m_enabledState = false; Call(c, "OnDisable"); }
			if (c is MonoBehaviour mb && !c.m_gameObject.Live) StopCoroutines(mb);
		}

		// ---- messages ----

		static MethodInfo FindMethod(Type type, string name, int argc)
		{
			string key = type.AssemblyQualifiedName + ":" + name + ":" + argc;
			if (s_methods.TryGetValue(key, out MethodInfo found)) return found;
			MethodInfo fallback = null;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == argc) { found = m; break; }
					if (n == 0 && fallback == null) fallback = m;
				}
			found = found ?? fallback;
			s_methods[key] = found;
			return found;
		}

		static void Invoke(Component c, MethodInfo m, object[] args)
		{
			try
			{
				object r = m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
				if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
			}
			catch (TargetInvocationException ex) { LogException(ex.InnerException); }
		}

		internal static void LogException(Exception ex) { Console.Error.WriteLine(ex.ToString()); }

		internal static bool Call(Component c, string name)
		{
			if (!(c is MonoBehaviour)) return false;
			MethodInfo m = FindMethod(c.GetType(), name, 0);
			if (m == null) return false;
			Invoke(c, m, null);
			return true;
		}

		internal static void SendMessage(GameObject go, string name, object value, bool hasValue, bool requireReceiver)
		{
			if (!go || !go.activeInHierarchy) return;
			bool received = false;
			foreach (Component c in go.m_components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.m_destroyed) continue;
				MethodInfo m = FindMethod(c.GetType(), name, hasValue ? 1 : 0);
				if (m == null) continue;
				received = true;
				Invoke(c, m, new object[] { value });
			}
			if (!received && requireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// ---- coroutines and Invoke ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.gameObject.Live)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.m_owner = owner;
			co.m_routine = routine;
			s_coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			co.m_lastFrame = s_frame;
			bool more;
			try { more = co.m_routine.MoveNext(); }
			catch (Exception ex) { LogException(ex); more = false; }
			if (!more) { Stop(co); return; }
			object cur = co.m_routine.Current;
			co.m_wait = cur;
			if (cur is WaitForSeconds w) co.m_waitUntil = s_time + w.m_seconds;
			else if (cur is IEnumerator nested) co.m_wait = StartCoroutine(co.m_owner, nested);
		}

		static bool Ready(Coroutine co)
		{
			if (co.m_wait is WaitForSeconds) return s_time + Eps >= co.m_waitUntil;
			if (co.m_wait is WWW www) return www.isDone;
			if (co.m_wait is Coroutine inner) return inner.m_done;
			return true;
		}

		static void Stop(Coroutine co) { co.m_done = true; s_coroutines.Remove(co); }

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine co in s_coroutines.ToArray()) if (ReferenceEquals(co.m_owner, mb)) Stop(co);
		}

		internal static void AddInvoke(MonoBehaviour mb, string name, float delay)
		{
			s_invokes.Add(Tuple.Create(s_time + delay, mb, name));
		}

		// ---- destroy ----

		internal static void Destroy(Object obj, float t)
		{
			if (obj is null) return;
			s_destroys.Add(new KeyValuePair<double, Object>(s_time + t, obj));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.m_destroyed) return;
			if (obj is GameObject go)
			{
				List<GameObject> all = Subtree(go);
				foreach (GameObject g in all)
					foreach (Component c in g.m_components.ToArray())
						if (c.m_enabledState) { c.m_enabledState = false; Call(c, "OnDisable"); }
				foreach (GameObject g in all)
					foreach (Component c in g.m_components.ToArray())
						if (c.m_awoken) Call(c, "OnDestroy");
				foreach (GameObject g in all)
				{
					g.m_destroyed = true;
					foreach (Component c in g.m_components)
					{
						c.m_destroyed = true;
						if (c is MonoBehaviour mb) StopCoroutines(mb);
					}
					s_objects.Remove(g);
				}
				go.transform.SetParentRaw(null);
			}
			else if (obj is Component c)
			{
				// Destroying a Transform is ignored here without any message. Unity also refuses
				// to destroy a Transform, but it logs an error.
				if (c is Transform) return;
				if (c.m_enabledState) { c.m_enabledState = false; Call(c, "OnDisable"); }
				if (c.m_awoken) Call(c, "OnDestroy");
				c.m_destroyed = true;
				c.m_gameObject.m_components.Remove(c);
				if (c is MonoBehaviour mb) StopCoroutines(mb);
			}
			else obj.m_destroyed = true;
		}

		internal static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go is null && target is Component c) go = c.gameObject;
			// This marks the root of the target's hierarchy. Unity applies DontDestroyOnLoad only
			// to root objects and warns about a child rather than keeping its root.
			if (!(go is null)) go.transform.root.gameObject.m_keepOnLoad = true;
		}

		// ---- finding ----

		internal static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in s_objects)
			{
				if (go.m_destroyed || !go.activeInHierarchy) continue;
				Transform t = go.transform;
				int i = parts.Length - 1;
				for (; i >= 0 && !(t is null) && t.gameObject.name == parts[i]; i--) t = t.m_parent;
				if (i < 0 && (!rooted || t is null)) return go;
			}
			return null;
		}

		internal static Object[] FindObjectsOfType(Type type, bool firstOnly)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in s_objects)
			{
				if (!go.Live) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) found.Add(c);
				if (firstOnly && found.Count > 0) break;
			}
			Array arr = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
			return (Object[])arr;
		}

		// ---- Instantiate ----

		internal static Object Instantiate(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject;
			if (src is null && original is Component oc) src = oc.gameObject;
			if (src is null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(src.transform, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component c && !(c is Transform))
				{
					CopyFields(c, (Component)pair.Value, map);
					((Component)pair.Value).OnCloned();
				}
			root.name = src.name + "(Clone)";
			if (placed)
			{
				root.transform.localPosition = position;
				root.transform.localRotation = rotation;
			}
			Refresh(root);
			return map[original];
		}

		static GameObject CloneTree(Transform src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject sg = src.gameObject;
			GameObject go = new GameObject(sg.name);
			go.m_activeSelf = sg.m_activeSelf;
			go.layer = sg.layer;
			map[sg] = go;
			map[src] = go.transform;
			// Local values are copied even when the source has a parent. An unplaced clone of a
			// child object therefore has no parent and sits at the child's local offset. Unity
			// instead keeps the original's world position and rotation.
			go.transform.localPosition = src.localPosition;
			go.transform.localRotation = src.localRotation;
			go.transform.localScale = src.localScale;
			if (!(parent is null)) go.transform.SetParentRaw(parent);
			foreach (Component c in sg.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.m_gameObject = go;
				go.m_components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in src.m_children) CloneTree(child, go.transform, map);
			return go;
		}

		// public and private instance fields, walking base classes down to Component
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			// Every instance field is copied, including private and non-serialized ones, and
			// arrays and lists are copied one level deep. Unity's Instantiate copies only
			// serialized fields.
			for (Type t = src.GetType(); t != null && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(dst, MapValue(f.GetValue(src), map, true));
		}

		static object MapValue(object v, Dictionary<Object, Object> map, bool copyCollections)
		{
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (!copyCollections) return v;
			if (v is Array arr && arr.Rank == 1)
			{
				Array copy = (Array)arr.Clone();
				if (!arr.GetType().GetElementType().IsValueType)
					for (int i = 0; i < copy.Length; i++) copy.SetValue(MapValue(copy.GetValue(i), map, false), i);
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in list) copy.Add(MapValue(e, map, false));
				return copy;
			}
			return v;
		}

		// ---- the frame ----

		static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in s_objects.ToArray())
				if (go.Live)
					foreach (Component c in go.m_components) if (c is MonoBehaviour mb) list.Add(mb);
			return list;
		}

		static bool Runs(MonoBehaviour mb) { return !mb.m_destroyed && mb.enabled && mb.gameObject.Live; }

		internal static void Step()
		{
			s_frame++;
			s_deltaTime = EngineHost.FrameStep * s_timeScale;
			s_time += s_deltaTime;
			s_realtime += EngineHost.FrameStep;
			s_keysNow = s_keysNext; s_keysNext = new HashSet<KeyCode>();
			s_guiNow = s_guiNext; s_guiNext = new List<string>();

			foreach (MonoBehaviour mb in LiveBehaviours())
				if (!mb.m_started && Runs(mb)) { mb.m_started = true; Call(mb, "Start"); }

			Triggers();

			// Unity also sends FixedUpdate before Update and LateUpdate after it. This frame loop
			// sends neither message.
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (mb.m_started && Runs(mb)) Call(mb, "Update");

			foreach (Tuple<double, MonoBehaviour, string> inv in s_invokes.ToArray())
			{
				if (inv.Item1 > s_time + Eps) continue;
				s_invokes.Remove(inv);
				if (inv.Item2) Call(inv.Item2, inv.Item3);
			}

			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done) continue;
				if (!co.m_owner || !co.m_owner.gameObject.Live) { Stop(co); continue; }
				if (co.m_lastFrame != s_frame && Ready(co)) Advance(co);
			}

			s_inOnGUI = true;
			try
			{
				// OnGUI runs once per frame here. Unity calls it several times per frame, once for
				// each GUI event such as layout and repaint.
				foreach (MonoBehaviour mb in LiveBehaviours())
					if (mb.m_started && Runs(mb)) Call(mb, "OnGUI");
			}
			finally { s_inOnGUI = false; s_guiNow.Clear(); }

			for (bool any = true; any;)
			{
				any = false;
				foreach (KeyValuePair<double, Object> d in s_destroys.ToArray())
				{
					if (d.Key > s_time + Eps) continue;
					s_destroys.Remove(d);
					DestroyNow(d.Value);
					any = true;
				}
			}

			if (s_sceneToLoad != null)
			{
				string name = s_sceneToLoad;
				s_sceneToLoad = null;
				LoadNow(name);
			}
			s_keysBefore = s_keysNow; s_keysNow = new HashSet<KeyCode>();
		}

		static void LoadNow(string name)
		{
			if (!s_scenes.TryGetValue(name, out Action build))
			{
				Console.Error.WriteLine("scene " + name + " is not registered");
				return;
			}
			foreach (GameObject go in s_objects.ToArray())
				if (go.transform.parent is null && !go.m_keepOnLoad) DestroyNow(go);
			s_currentScene = name;
			s_deferDepth++;
			try { build(); }
			finally { s_deferDepth--; }
			// all objects exist before any Awake; then Awake/OnEnable in creation order
			if (s_deferDepth == 0)
				foreach (GameObject go in s_objects.ToArray())
					foreach (Component c in go.m_components.ToArray()) RefreshComponent(c);
			EngineHost.RaiseSceneLoaded(name);
		}

		// ---- physics ----

		static List<Collider> LiveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in s_objects)
				if (go.Live)
					foreach (Component c in go.m_components) if (c is Collider col && col.enabled && !col.m_destroyed) list.Add(col);
			return list;
		}

		static void Triggers()
		{
			// Only OnTriggerEnter is sent, once when a pair of colliders starts to overlap, and no
			// Rigidbody is needed. Unity also sends OnTriggerStay and OnTriggerExit, and it
			// reports trigger contacts only when one of the pair has a Rigidbody.
			List<Collider> cols = LiveColliders();
			HashSet<long> now = new HashSet<long>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					if (ReferenceEquals(a.gameObject, b.gameObject) || !a.Overlaps(b)) continue;
					long key = a.m_id < b.m_id ? ((long)a.m_id << 32) | (uint)b.m_id : ((long)b.m_id << 32) | (uint)a.m_id;
					now.Add(key);
					if (s_overlaps.Contains(key)) continue;
					SendMessage(a.gameObject, "OnTriggerEnter", b, true, false);
					SendMessage(b.gameObject, "OnTriggerEnter", a, true, false);
				}
			s_overlaps = now;
		}

		internal static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float len = direction.magnitude;
			if (len == 0f) return false;
			Vector3 d = direction / len;
			float best = float.MaxValue;
			foreach (Collider c in LiveColliders())
			{
				float t = c.RayDistance(origin, d);
				if (t >= 0f && t < best) { best = t; hit = new RaycastHit(c, t, origin + d * t); }
			}
			return best < float.MaxValue;
		}

		// ---- reset ----

		internal static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray())
				if (go.transform.parent is null) DestroyNow(go);
			s_objects.Clear();
			s_coroutines.Clear();
			s_destroys.Clear();
			s_invokes.Clear();
			s_overlaps.Clear();
			s_scenes.Clear();
			s_sceneToLoad = null;
			s_currentScene = "";
			s_keysNext.Clear(); s_keysNow.Clear(); s_keysBefore.Clear(); s_guiNext.Clear(); s_guiNow.Clear();
			s_frame = 0;
			s_time = s_realtime = 0;
			s_deltaTime = 0f;
			s_timeScale = 1f;
			s_assetDepth = s_deferDepth = 0;
		}
	}
}
