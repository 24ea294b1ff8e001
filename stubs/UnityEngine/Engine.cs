// Stand-in for the Unity engine's player loop: the scene's objects, Awake/Start/Update/
// LateUpdate/OnDestroy, coroutines, deferred Destroy, Instantiate, trigger overlap, prefabs and
// scenes registered by name. The start program and the tests drive it a frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> _objects = new List<GameObject>();
		static readonly List<Object> _destroyQueue = new List<Object>();
		static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> _prefabBuilders = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
		static readonly HashSet<long> _touching = new HashSet<long>();
		static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
		static int _building;
		static int _prefabMode;
		static readonly List<GameObject> _pendingAwake = new List<GameObject>();
		internal static string pendingScene;

		/// <summary>Asked for at Application.Quit.</summary>
		public static bool quitRequested;
		/// <summary>Where Debug.Log, errors and opened addresses go; the console by default.</summary>
		public static Action<string> output = Console.WriteLine;

		public static void RegisterScene(string name, Action build) { _scenes[name] = build; }
		public static bool HasScene(string name) { return _scenes.ContainsKey(name); }
		/// <summary>A prefab, built on first use, outside the scene and never awake.</summary>
		public static void RegisterPrefab(string path, Func<GameObject> build) { _prefabBuilders[path] = build; }

		/// <summary>Builds an object tree that stays out of the scene, as a prefab asset does.</summary>
		public static GameObject CreatePrefab(Func<GameObject> build)
		{
			_prefabMode++;
			try { return build(); } finally { _prefabMode--; }
		}

		internal static GameObject LoadPrefab(string path)
		{
			GameObject prefab;
			if (_prefabs.TryGetValue(path, out prefab)) return prefab;
			Func<GameObject> build;
			if (!_prefabBuilders.TryGetValue(path, out build)) return null;
			prefab = CreatePrefab(build);
			_prefabs[path] = prefab;
			return prefab;
		}

		/// <summary>Ends every object, kept ones too, and the time: a fresh start for a test.</summary>
		public static void Reset()
		{
			foreach (GameObject go in _objects.ToArray()) Kill(go);
			_objects.Clear();
			_destroyQueue.Clear();
			_touching.Clear();
			_pendingAwake.Clear();
			pendingScene = null;
			quitRequested = false;
			Time.Reset();
			Input.Reset();
			Application.loadedLevelName = "";
		}

		/// <summary>Unloads the scene (kept objects stay) and builds the named one.</summary>
		public static void LoadScene(string name)
		{
			Action build;
			if (!_scenes.TryGetValue(name, out build)) {
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in _objects.ToArray())
				if (!go.transform.root.gameObject.persistent) Kill(go);
			_objects.RemoveAll(go => go.destroyed);
			Application.loadedLevelName = name;
			Build(build);
		}

		/// <summary>Runs build with Awake held back until all of its objects and fields are set.</summary>
		public static void Build(Action build)
		{
			_building++;
			try { build(); }
			finally { _building--; }
			if (_building == 0) AwakePending();
		}

		static void AwakePending()
		{
			List<GameObject> list = new List<GameObject>(_pendingAwake);
			_pendingAwake.Clear();
			foreach (GameObject go in list)
				if (!go.destroyed && go.active && !go.isPrefab) Activate(go);
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			return _objects.FindAll(go => !go.destroyed);
		}

		/// <summary>The scene's top objects, kept ones included, in the order they were made.</summary>
		public static List<GameObject> Roots()
		{
			return _objects.FindAll(go => !go.destroyed && go.transform.parent == null);
		}

		internal static void Register(GameObject go)
		{
			if (_prefabMode > 0) { go.isPrefab = true; return; }
			_objects.Add(go);
		}

		internal static void Added(Component c)
		{
			GameObject go = c.gameObject;
			if (go.isPrefab) return;
			if (_building > 0) {
				if (!_pendingAwake.Contains(go)) _pendingAwake.Add(go);
				return;
			}
			if (go.active) AwakeComponent(c);
		}

		internal static void Activate(GameObject go)
		{
			if (go.isPrefab || go.destroyed) return;
			if (_building > 0) {
				if (!_pendingAwake.Contains(go)) _pendingAwake.Add(go);
				return;
			}
			go.awoken = true;
			foreach (Component c in go.components.ToArray()) {
				if (c.destroyed || !go.active) continue;
				if (!c.awoken) AwakeComponent(c);
				else if (IsEnabled(c)) Call(c, "OnEnable");
			}
		}

		static void AwakeComponent(Component c)
		{
			c.awoken = true;
			c.gameObject.awoken = true;
			Call(c, "Awake");
			if (!c.destroyed && c.gameObject.active && IsEnabled(c)) Call(c, "OnEnable");
		}

		internal static void Deactivate(GameObject go)
		{
			if (go.isPrefab) return;
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null) continue;
				mb.coroutines.Clear();
				if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
			}
		}

		static bool IsEnabled(Component c)
		{
			Behaviour b = c as Behaviour;
			return b == null || b.enabled;
		}

		/// <summary>Calls a message method (public or not, declared anywhere up the class chain) if the script has one.</summary>
		public static object Call(Component c, string method, params object[] args)
		{
			Type type = c.GetType();
			string key = type.FullName + "." + method + "/" + args.Length;
			MethodInfo mi;
			if (!_methods.TryGetValue(key, out mi)) {
				for (Type t = type; t != null && mi == null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == method && m.GetParameters().Length == args.Length) { mi = m; break; }
				_methods[key] = mi;
			}
			if (mi == null) return null;
			// An exception thrown by the script escapes from here, so in RunFrame it stops the
			// rest of that frame; Unity logs a script's exception and goes on with the other
			// scripts.
			try {
				return mi.Invoke(c, args);
			} catch (TargetInvocationException e) {
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				return null;
			}
		}

		/// <summary>One frame: time, Start, Update, coroutines, LateUpdate, triggers, then Destroy and a scene load.</summary>
		public static void RunFrame()
		{
			Time.Advance();
			List<MonoBehaviour> live = LiveScripts();
			foreach (MonoBehaviour mb in live) {
				if (mb.started || !Runs(mb)) continue;
				mb.started = true;
				IEnumerator routine = Call(mb, "Start") as IEnumerator;
				if (routine != null) mb.StartCoroutine(routine);
			}
			foreach (MonoBehaviour mb in live) if (mb.started && Runs(mb)) Call(mb, "Update");
			foreach (MonoBehaviour mb in LiveScripts()) {
				if (mb.coroutines.Count == 0 || mb.destroyed || !mb.gameObject.active) continue;
				foreach (Coroutine co in mb.coroutines.ToArray()) {
					if (!mb.coroutines.Contains(co)) continue;
					if (!co.Step()) mb.coroutines.Remove(co);
				}
			}
			foreach (MonoBehaviour mb in live) if (mb.started && Runs(mb)) Call(mb, "LateUpdate");
			Triggers();
			Input.EndFrame();
			EndOfFrame();
		}

		/// <summary>Deferred destroys, then a scene asked for with Application.LoadLevel.</summary>
		public static void EndOfFrame()
		{
			while (_destroyQueue.Count > 0) {
				Object[] queue = _destroyQueue.ToArray();
				_destroyQueue.Clear();
				foreach (Object o in queue) {
					if (o.destroyed) continue;
					GameObject go = o as GameObject;
					if (go != null) { Kill(go); continue; }
					Component c = o as Component;
					if (c == null) { o.destroyed = true; continue; }
					// No OnDisable is sent before OnDestroy here, unlike Unity, which sends it to
					// an enabled script on an active object.
					if (c.awoken) Call(c, "OnDestroy");
					c.destroyed = true;
					c.gameObject.components.Remove(c);
				}
			}
			_objects.RemoveAll(go => go.destroyed);
			if (pendingScene != null) {
				string name = pendingScene;
				pendingScene = null;
				LoadScene(name);
			}
		}

		static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.active; }

		static List<MonoBehaviour> LiveScripts()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in _objects.ToArray())
				if (!go.destroyed && go.active)
					foreach (Component c in go.components)
						if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			return list;
		}

		internal static void Destroy(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null && go.isPrefab) return;
			if (!_destroyQueue.Contains(obj)) _destroyQueue.Add(obj);
		}

		static void Kill(GameObject go)
		{
			if (go.destroyed) return;
			foreach (Transform child in go.transform) Kill(child.gameObject);
			// Only OnDestroy is sent; Unity also sends OnDisable first to the enabled scripts of
			// an active object that is destroyed.
			foreach (Component c in go.components.ToArray()) {
				if (c.awoken && c is MonoBehaviour) Call(c, "OnDestroy");
				c.destroyed = true;
			}
			go.destroyed = true;
			go.transform.SetParentKeepLocal(null);
		}

		// ---- trigger physics: boxes overlapping in x and y --------------------------------

		static void Triggers()
		{
			List<BoxCollider> boxes = new List<BoxCollider>();
			foreach (GameObject go in _objects)
				if (!go.destroyed && go.active)
					foreach (Component c in go.components) {
						BoxCollider b = c as BoxCollider;
						if (b != null && b.enabled && !b.destroyed) boxes.Add(b);
					}
			HashSet<long> now = new HashSet<long>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++) {
					BoxCollider a = boxes[i], b = boxes[j];
					// Unlike Unity, no Rigidbody is needed on either object for trigger messages;
					// it is enough that one of the two boxes is a trigger.
					if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !Overlap(a, b)) continue;
					long key = PairKey(a, b);
					now.Add(key);
					string msg = _touching.Contains(key) ? "OnTriggerStay" : "OnTriggerEnter";
					Send(a, b, msg);
					Send(b, a, msg);
				}
			foreach (long key in _touching)
				if (!now.Contains(key)) {
					BoxCollider a = FindBox(boxes, (int)(key >> 32)), b = FindBox(boxes, (int)key);
					if (a != null && b != null) { Send(a, b, "OnTriggerExit"); Send(b, a, "OnTriggerExit"); }
				}
			_touching.Clear();
			_touching.UnionWith(now);
		}

		static long PairKey(Collider a, Collider b)
		{
			int x = Math.Min(a.instanceId, b.instanceId), y = Math.Max(a.instanceId, b.instanceId);
			return ((long)x << 32) | (uint)y;
		}

		static BoxCollider FindBox(List<BoxCollider> boxes, int id)
		{
			return boxes.Find(b => b.instanceId == id);
		}

		static void Send(Collider self, Collider other, string msg)
		{
			if (self.destroyed || other.destroyed) return;
			foreach (Component c in self.gameObject.components.ToArray())
				if (c is MonoBehaviour && c.awoken && !c.destroyed) Call(c, msg, other);
		}

		static bool Overlap(BoxCollider a, BoxCollider b)
		{
			Vector3 ca = a.transform.TransformPoint(a.center), cb = b.transform.TransformPoint(b.center);
			Vector3 sa = Vector3.Scale(a.size, a.transform.lossyScale), sb = Vector3.Scale(b.size, b.transform.lossyScale);
			// Only x and y are compared, and the box sizes are not turned by rotation, whereas
			// Unity's box colliders overlap in all three axes and rotate with their transform.
			return Math.Abs(ca.x - cb.x) * 2f < Math.Abs(sa.x) + Math.Abs(sb.x)
				&& Math.Abs(ca.y - cb.y) * 2f < Math.Abs(sa.y) + Math.Abs(sb.y);
		}

		// ---- Instantiate: copy the tree and its serialized fields ---------------------------

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject clone;
			_building++;
			try {
				clone = CloneTree(source, null, map);
				foreach (KeyValuePair<object, object> pair in map)
					if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			} finally { _building--; }
			clone.name = source.name + "(Clone)";
			if (position.HasValue) clone.transform.position = position.Value;
			if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			if (_building == 0) AwakePending();
			return original is GameObject ? (Object)clone : (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.active = source.active;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.SetParentKeepLocal(parent);
			foreach (Component c in source.components) {
				if (c is Transform || c.destroyed) continue;
				map[c] = copy.AddComponent(c.GetType());
			}
			foreach (Transform child in source.transform) CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != typeof(Object) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f, t)) f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static bool Serialized(FieldInfo f, Type declaring)
		{
			if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			// Any field declared by a class in the same assembly as Engine is copied, private ones
			// without SerializeField too; Unity's Instantiate copies only public or SerializeField
			// fields.
			if (declaring.Assembly == typeof(Engine).Assembly) return true;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			object mapped;
			if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
			Type type = value.GetType();
			if (type.IsValueType || value is string) return value;
			if (value is Array) {
				Array src = (Array)value;
				Array dst = Array.CreateInstance(type.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++) dst.SetValue(CopyValue(src.GetValue(i), map), i);
				return dst;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				IList dst = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) dst.Add(CopyValue(item, map));
				return dst;
			}
			if (type.IsSerializable && !(value is Delegate)) {
				object copy = Activator.CreateInstance(type, true);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsNotSerialized) f.SetValue(copy, CopyValue(f.GetValue(value), map));
				return copy;
			}
			// Other objects, such as a Dictionary, end up shared between the original and the
			// clone here; Unity does not serialize them, so its clone keeps its own initial value.
			return value;
		}
	}
}
