// Stand-in for the Unity engine's player loop: the live objects, the life cycle, coroutines, destruction,
// instantiation and scene loading, run frame by frame by the Driver.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static string pendingLevel;
		internal static AsyncOperation pendingLevelOperation;
		internal static string loadedLevelName = "";
		internal static List<Component> deferredAwake;
		internal static int frame;
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		internal static void Reset()
		{
			// the old world is gone: its objects and their components read as destroyed
			foreach (GameObject go in objects.ToArray())
			{
				go.isDestroyed = true;
				foreach (Component c in go.components) c.isDestroyed = true;
			}
			objects.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			scenes.Clear();
			pendingLevel = null;
			pendingLevelOperation = null;
			loadedLevelName = "";
			deferredAwake = null;
			frame = 0;
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static List<GameObject> LiveObjects()
		{
			objects.RemoveAll(o => o.isDestroyed);
			return new List<GameObject>(objects);
		}

		// ---- reflection ----
		static MethodInfo Lookup(Type type, string name, int arity)
		{
			string key = type.FullName + ":" + name + ":" + arity;
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Instance | BindingFlags.DeclaredOnly))
					if (m.Name == name && (arity < 0 ? m.GetParameters().Length <= 1 : m.GetParameters().Length == arity)) { found = m; break; }
			methodCache[key] = found;
			return found;
		}

		internal static MethodInfo FindMessage(Type type, string name, object value)
		{
			MethodInfo m = Lookup(type, name, value != null ? 1 : 0) ?? Lookup(type, name, -1);
			if (m != null && value != null && m.GetParameters().Length == 1 && !Fits(value, m.GetParameters()[0].ParameterType))
			{
				// as Unity, a message whose argument does not fit the method's parameter is not delivered
				Debug.LogError("Failed to call function " + name + " of class " + type.Name + ": the argument is a " + value.GetType().Name);
				return null;
			}
			return m;
		}

		// the argument fits as it is, or widens as C# widens numbers (int to float, float to double)
		static bool Fits(object value, Type type)
		{
			if (type.IsInstanceOfType(value)) return true;
			bool whole = value is int || value is short || value is long || value is byte;
			return (type == typeof(float) || type == typeof(double)) && (whole || (value is float && type == typeof(double)));
		}

		internal static object ConvertArgument(object value, Type type)
		{
			if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (!type.IsInstanceOfType(value) && Fits(value, type)) return Convert.ChangeType(value, type);
			return value;
		}

		internal static object Invoke(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Driver.ReportException(e.InnerException); return null; }
		}

		static object Call(Component c, string name)
		{
			MethodInfo m = Lookup(c.GetType(), name, 0);
			return m == null ? null : Invoke(m, c, null);
		}

		// ---- life cycle ----
		internal static void ComponentAdded(Component c)
		{
			if (c.isAsset) return;
			if (deferredAwake != null) { deferredAwake.Add(c); return; }
			if (c.gameObject.activeInHierarchy) Wake(c);
		}

		static void Wake(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null && c is Behaviour && ((Behaviour)c).isEnabled && !c.isDestroyed && !c.isAsset) c.EngineEnable();
			if (mb == null || mb.isDestroyed || mb.isAsset) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (mb.isEnabled && !mb.isDestroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
		}

		internal static void RunDeferredAwake(List<Component> list)
		{
			foreach (Component c in list)
				if (!c.isDestroyed && !c.isAsset && c.gameObject.activeInHierarchy) Wake(c);
		}

		internal static void EnabledChanged(Behaviour b, bool value)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null) { if (value) b.EngineEnable(); else b.EngineDisable(); }
			if (mb == null || !mb.awoken) return;
			Call(mb, value ? "OnEnable" : "OnDisable");
		}

		internal static void ActivationChanged(GameObject go, bool wasActive) { ActivationChanged(go, wasActive, true); }

		internal static void ActivationChanged(GameObject go, bool wasActive, bool recurse)
		{
			if (go.isAsset) return;
			bool nowActive = go.activeInHierarchy;
			if (nowActive == wasActive) return;
			List<GameObject> subtree = new List<GameObject>();
			Collect(go, subtree, recurse);
			foreach (GameObject g in subtree)
			{
				foreach (Component c in g.components.ToArray())
				{
					if (nowActive) { if (deferredAwake != null) deferredAwake.Add(c); else Wake(c); }
					else
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null && mb.awoken && mb.isEnabled) Call(mb, "OnDisable");
						if (mb == null && c is Behaviour && ((Behaviour)c).isEnabled && !c.isDestroyed) c.EngineDisable();
						if (mb != null) StopCoroutines(mb, null);
					}
				}
			}
		}

		static void Collect(GameObject go, List<GameObject> into, bool recurse)
		{
			into.Add(go);
			if (!recurse) return;
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelfFlag) Collect(child.gameObject, into, true);
		}

		static List<MonoBehaviour> RunningBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in LiveObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.isEnabled && mb.awoken && !mb.isDestroyed) list.Add(mb);
				}
			}
			return list;
		}

		static bool Running(Behaviour b) { return !b.isDestroyed && b.isEnabled && b.owner != null && b.owner.activeInHierarchy; }

		// ---- the frame ----
		internal static void Frame()
		{
			frame++;
			float fixedStep = Time.fixedDeltaTime;
			float delta = Time.deltaTime;
			// Unlike Unity, which caps a frame's elapsed time at Time.maximumDeltaTime, this stub
			// runs every fixed step a long Driver step covers: Step(1f) with a fixedDeltaTime of
			// 0.02 gives 50 FixedUpdate calls in one frame.
			while (Time.fixedTimeValue + fixedStep <= Time.time + 1e-6f)
			{
				Time.fixedTimeValue += fixedStep;
				Time.deltaTimeValue = fixedStep;
				foreach (MonoBehaviour mb in RunningBehaviours()) if (Running(mb)) Call(mb, "FixedUpdate");
				ResumeCoroutines(w => w is WaitForFixedUpdate);
			}
			Time.deltaTimeValue = delta;
			List<MonoBehaviour> running = RunningBehaviours();
			StartPending(running);
			foreach (MonoBehaviour mb in running) if (Running(mb) && mb.started) Call(mb, "Update");
			ResumeCoroutines(w => !(w is WaitForEndOfFrame) && !(w is WaitForFixedUpdate));
			foreach (GameObject go in LiveObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is Behaviour && !(c is MonoBehaviour) && Running((Behaviour)c)) c.EngineUpdate();
			running = RunningBehaviours();
			StartPending(running);
			foreach (MonoBehaviour mb in running) if (Running(mb) && mb.started) Call(mb, "LateUpdate");
			ResumeCoroutines(w => w is WaitForEndOfFrame);
			// Unity carries out queued destroys after the Update loop and before rendering, so its
			// WaitForEndOfFrame coroutines find those objects gone; here such coroutines have
			// already resumed after LateUpdate and still see objects whose destroy falls due this
			// frame.
			ProcessDestroys();
			if (pendingLevel != null) LoadPendingLevel();
		}

		// Start runs before a behaviour's first Update, and before LateUpdate for one added during Update
		static void StartPending(List<MonoBehaviour> running)
		{
			foreach (MonoBehaviour mb in running)
			{
				if (mb.started || !Running(mb)) continue;
				mb.started = true;
				object r = Call(mb, "Start");
				if (r is IEnumerator) mb.StartCoroutine((IEnumerator)r);
			}
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = name };
			if (routine == null) { co.done = true; return co; }
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Driver.ReportException(e); more = false; co.stack.Clear(); break; }
				if (!more) { co.stack.Pop(); continue; }
				object current = top.Current;
				if (current is IEnumerator) { co.stack.Push((IEnumerator)current); continue; }
				WaitForSeconds w = current as WaitForSeconds;
				if (w != null) w.until = Time.time + w.seconds;
				co.waitingOn = current;
				co.lastFrame = frame;
				return;
			}
			co.done = true;
			coroutines.Remove(co);
		}

		static void ResumeCoroutines(Predicate<object> phase)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (Object.IsNull(co.owner) || !co.owner.gameObject.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
				object w = co.waitingOn;
				if (!phase(w)) continue;
				if (w == null && co.lastFrame == frame) continue;
				YieldInstruction y = w as YieldInstruction;
				if (y != null && y.keepWaiting) continue;
				Advance(co);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == (object)owner && (name == null || co.methodName == name)) { co.done = true; coroutines.Remove(co); }
		}

		// ---- destruction ----
		internal static void ScheduleDestroy(Object obj, float t)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		static void ProcessDestroys()
		{
			foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
			{
				if (d.Value > Time.time + 1e-6f) continue;
				destroyQueue.Remove(d);
				if (!Object.IsNull(d.Key)) DestroyNow(d.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go != null) { DestroyTree(go); go.transform.SetParentKeepLocal(null); return; }
			Component c = obj as Component;
			if (c != null)
			{
				// Unity refuses to destroy a Transform and logs an error; here destroying a
				// Transform destroys its whole GameObject.
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				DestroyComponent(c);
				c.owner.components.Remove(c);
				return;
			}
			obj.isDestroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
			foreach (Component c in go.components.ToArray()) DestroyComponent(c);
			go.isDestroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awoken && !mb.isDestroyed)
			{
				if (mb.isEnabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
				Call(mb, "OnDestroy");
				StopCoroutines(mb, null);
			}
			c.isDestroyed = true;
		}

		// ---- scenes ----
		internal static void LoadPendingLevel()
		{
			string name = pendingLevel;
			AsyncOperation op = pendingLevelOperation;
			pendingLevel = null;
			pendingLevelOperation = null;
			LoadLevelNow(name);
			if (op != null) op.finished = true;
		}

		internal static void LoadLevelNow(string name)
		{
			Action builder;
			if (!scenes.TryGetValue(name, out builder))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in LiveObjects())
				if (go.transform.parent == null && !go.keepOnLoad && !go.isDestroyed) DestroyNow(go);
			loadedLevelName = name;
			Build(builder);
			// OnLevelWasLoaded(int level) gets the scene's index in the order the host registered them
			int level = new List<string>(scenes.Keys).IndexOf(name);
			foreach (GameObject go in LiveObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
					{
						MethodInfo m = c is MonoBehaviour && !c.isDestroyed ? FindMessage(c.GetType(), "OnLevelWasLoaded", level) : null;
						if (m != null) Invoke(m, c, m.GetParameters().Length == 1 ? new object[] { level } : null);
					}
		}

		internal static void Build(Action builder)
		{
			List<Component> outer = deferredAwake;
			List<Component> mine = new List<Component>();
			deferredAwake = mine;
			try { builder(); }
			finally { deferredAwake = outer; }
			RunDeferredAwake(mine);
		}

		// ---- instantiation ----
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject sourceGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (sourceGo == null) return CloneAsset(original);
			Dictionary<object, object> map = new Dictionary<object, object>();
			List<Component> made = new List<Component>();
			GameObject copy = CloneTree(sourceGo, map, made);
			copy.name = sourceGo.name + "(Clone)";
			Transform t = copy.transform;
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
			t.parentTransform = null;
			t.localPositionValue = position.HasValue ? position.Value : sourceGo.transform.position;
			t.localRotationValue = rotation.HasValue ? rotation.Value : sourceGo.transform.rotation;
			foreach (KeyValuePair<object, object> pair in map) if (pair.Value is Component) ((Component)pair.Value).AfterClone();
			if (deferredAwake != null) deferredAwake.AddRange(made);
			else foreach (Component c in made) if (c.gameObject.activeInHierarchy) Wake(c);
			return original is Component ? (Object)map[original] : copy;
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map, List<Component> made)
		{
			GameObject go = new GameObject(source.name, true);
			go.tag = source.tag;
			go.layer = source.layer;
			go.activeSelfFlag = source.activeSelfFlag;
			map[source] = go;
			Register(go);
			foreach (Component c in source.components)
			{
				if (c.isDestroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(cc);
				if (cc is Transform) go.SetTransform((Transform)cc);
				map[c] = cc;
				made.Add(cc);
			}
			foreach (Transform child in source.transform.children)
				if (!child.isDestroyed) CloneTree(child.gameObject, map, made);
			return go;
		}

		static bool Serialized(FieldInfo f, bool engineType)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			if (engineType) return true;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(Instance | BindingFlags.DeclaredOnly))
				{
					if (!Serialized(f, engineType)) continue;
					if (f.Name == "owner" || f.Name == "awoken" || f.Name == "started") continue;
					f.SetValue(to, Remap(f.GetValue(from), map, engineType));
				}
			}
		}

		static object Remap(object value, Dictionary<object, object> map, bool engineType)
		{
			if (value == null) return null;
			object mapped;
			if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map, engineType), i);
				return copy;
			}
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value) list.Add(Remap(item, map, engineType));
				return list;
			}
			if (!engineType && type.IsClass && type != typeof(string) && type.IsSerializable && !(value is Delegate) && !(value is IDictionary))
			{
				object copy = Activator.CreateInstance(type, true);
				foreach (FieldInfo f in type.GetFields(Instance))
					if (Serialized(f, false)) f.SetValue(copy, Remap(f.GetValue(value), map, false));
				return copy;
			}
			// A dictionary, a delegate or an instance of a class not marked Serializable, held in
			// a user script's public or SerializeField field, is shared with the original here;
			// Unity does not serialize these, so its clone keeps what the constructor and field
			// initializers give.
			return value;
		}

		static Object CloneAsset(Object original)
		{
			Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
			CopyFields(original, copy, new Dictionary<object, object>());
			copy.name = original.name + "(Clone)";
			copy.isAsset = false;
			return copy;
		}
	}
}
