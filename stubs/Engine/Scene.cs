// Stand-in for the game engine's player loop (UnityEngine): the live objects, the messages the engine
// sends them (Awake, OnEnable, Start, Update, OnDisable, OnDestroy), coroutines, Instantiate, Destroy
// at the end of the frame, and the Host driver that a test or the example calls to run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	internal static class Scene
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		internal static string pendingLevel;

		internal static void Register(GameObject go)
		{
			go.live = true;
			objects.Add(go);
		}

		/// <summary>Sends Awake (once) and OnEnable to a component that comes alive.</summary>
		internal static void Activate(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || !(b is MonoBehaviour)) return;
			// Awake is sent here even when the object is inactive in its hierarchy; Unity holds
			// Awake back until the object first becomes active.
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake", null);
			}
			if (b.enabled && !b.enableSent && !b.destroyed && b.gameObject.activeInHierarchy)
			{
				b.enableSent = true;
				Call(b, "OnEnable", null);
			}
		}

		internal static void Deactivate(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || !b.enableSent) return;
			b.enableSent = false;
			if (!b.gameObject.activeInHierarchy) b.routines.Clear();
			Call(b, "OnDisable", null);
		}

		internal static void Propagate(GameObject go, bool active)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (active) Activate(c); else Deactivate(c);
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.active) Propagate(child.gameObject, active);
			}
		}

		/// <summary>Calls a message by name, private ones too; false when the component has no such method.</summary>
		internal static bool Call(Component c, string name, object value)
		{
			MethodInfo m = Find(c.GetType(), name, value != null) ?? (value != null ? Find(c.GetType(), name, false) : null);
			if (m == null) return false;
			try
			{
				m.Invoke(c, m.GetParameters().Length == 1 ? new[] { value } : null);
			}
			catch (TargetInvocationException e)
			{
				// An exception thrown inside a message is rethrown as it was, so it ends the whole
				// frame here; Unity logs such an exception and goes on with the other scripts.
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}

		static MethodInfo Find(Type type, string name, bool withArgument)
		{
			var key = (type, name, withArgument);
			if (!methods.TryGetValue(key, out MethodInfo found))
			{
				for (Type t = type; t != null && found == null; t = t.BaseType)
				{
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == (withArgument ? 1 : 0));
				}
				methods[key] = found;
			}
			return found;
		}

		internal static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree(source, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			}
			foreach (GameObject go in map.Values.OfType<GameObject>()) Register(go);
			if (copy.activeInHierarchy) Propagate(copy, true);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, false);
			copy.tag = source.tag;
			copy.active = source.active;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components.Skip(1))
			{
				Component clone = (Component)Activator.CreateInstance(c.GetType());
				copy.Attach(clone);
				map[c] = clone;
			}
			foreach (Transform child in source.transform.children)
			{
				CloneTree(child.gameObject, map).transform.parent = copy.transform;
			}
			return copy;
		}

		/// <summary>
		/// Copies what the engine serializes: public fields, and the stand-ins' own state; references
		/// into the copied hierarchy point at the copy.
		/// </summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!f.IsPublic && f.DeclaringType.Assembly != typeof(Scene).Assembly) continue;
					// Values other than engine objects, arrays and generic lists are copied by
					// reference, so a plain class instance held in a field is shared by the
					// original and the copy, whereas Unity's Instantiate gives the copy its own
					// instance of a serializable class.
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}

		internal static void Destroy(Object obj)
		{
			if (obj is null || obj.destroyed) return;
			toDestroy.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				if (go.transform.parent != null && !go.transform.parent.destroyed) go.transform.parent.children.Remove(go.transform);
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyComponent(c);
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Component c && !(c is Transform))
			{
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
			}
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			Deactivate(c);
			if (c is MonoBehaviour b)
			{
				b.routines.Clear();
				if (b.awoken) Call(b, "OnDestroy", null);
			}
			c.destroyed = true;
		}

		static IEnumerable<MonoBehaviour> Running()
		{
			return objects.ToArray().Where(go => go.activeInHierarchy)
				.SelectMany(go => go.components.OfType<MonoBehaviour>().ToArray());
		}

		internal static void Frame()
		{
			// What the host did between frames belongs to the frame before.
			EndOfFrame();
			MonoBehaviour[] running = Running().ToArray();
			foreach (MonoBehaviour b in running)
			{
				if (b.enabled && !b.started && !b.destroyed && b.gameObject.activeInHierarchy)
				{
					b.started = true;
					Call(b, "Start", null);
				}
			}
			foreach (MonoBehaviour b in running)
			{
				if (b.enabled && b.started && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "Update", null);
			}
			foreach (MonoBehaviour b in Running())
			{
				foreach (Coroutine c in b.routines.ToArray())
				{
					if (!b.destroyed && !c.Step()) b.routines.Remove(c);
				}
			}
			EndOfFrame();
		}

		static void EndOfFrame()
		{
			while (toDestroy.Count > 0)
			{
				Object[] batch = toDestroy.ToArray();
				toDestroy.Clear();
				foreach (Object obj in batch) DestroyNow(obj);
			}
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				foreach (GameObject go in objects.ToArray())
				{
					if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
				}
				// A level name with nothing registered in Host.levels still drops the old scene
				// and then builds nothing; Unity refuses to load a level that is not in the build
				// and keeps the current scene.
				if (Host.levels.TryGetValue(level, out Action build)) build();
			}
		}

		internal static void Reset()
		{
			toDestroy.Clear();
			pendingLevel = null;
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent == null) DestroyNow(go);
			}
			objects.Clear();
		}
	}

	/// <summary>
	/// Host driver (stand-in only): what the engine's player loop does, called by the example and the
	/// tests. Frames are of fixed length; time is above zero when the first Start runs.
	/// </summary>
	public static class Host
	{
		/// <summary>
		/// Every frame lasts exactly this long, whereas Unity's deltaTime follows the real time
		/// each frame took.
		/// </summary>
		public static float frameLength = 1f / 30f;
		/// <summary>What a level holds: built after Application.LoadLevel drops the old scene.</summary>
		public static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();

		public static void Frame()
		{
			Time.deltaTime = frameLength;
			Time.time += frameLength;
			Scene.Frame();
		}

		public static void Run(float seconds)
		{
			float end = Time.time + seconds;
			while (Time.time < end - frameLength / 2f) Frame();
		}

		/// <summary>Drops every object and all engine state.</summary>
		public static void Reset()
		{
			Scene.Reset();
			levels.Clear();
			Time.time = 0f;
			Application.Reset();
			PlayerPrefs.Reset();
			Debug.logs.Clear();
			Screen.width = 1280;
			Screen.height = 720;
		}
	}
}
