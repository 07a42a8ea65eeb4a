// Stand-in for the Unity engine: the player loop that the host runs. It keeps the live objects, calls the
// scripts' life-cycle messages, runs coroutines, invokes and destroys, loads scenes from the table the host
// gives, makes blank placeholders for what a scene would hold, and prints the hierarchy (the screen).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class EngineLoop
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<SceneRequest> sceneRequests = new List<SceneRequest>();
		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();

		class InvokeEntry { public MonoBehaviour owner; public string method; public float at; public float repeat; }
		class SceneRequest { public string name; public bool additive; public AsyncOperation op; }

		/// <summary>Scene name to its root objects: "path=Type,Type" (object path and the scripts it holds; "path#Tag" gives it a tag) or "Type".</summary>
		public static Dictionary<string, string[]> Scenes = new Dictionary<string, string[]>();
		/// <summary>Prefab resource path ("Prefab/Name") to what the prefab holds, as in the scene table, with paths from
		/// the prefab's root ("=Type" for the root itself). In both tables "path>Function" gives the object at path a button
		/// message that sends Function to the nearest object at or above it whose scripts define it (else to an active one),
		/// "path@Type.field=Value" gives a script's field the value the scene would hold, and "field[N]" gives the array and list fields of that name N placeholder elements (name0, name1…) instead of none, and
		/// "path#field=target" sets a reference field of the scripts at path to the object at target (in a prefab, empty: the root).</summary>
		public static Dictionary<string, string[]> Prefabs = new Dictionary<string, string[]>();
		/// <summary>While a scene or prefab is built: the sizes its "field[N]" entries give the array and list fields of its scripts.</summary>
		static Dictionary<string, int> buildArrays;
		/// <summary>Assemblies whose scripts get blank placeholders for their unset scene references.</summary>
		public static HashSet<string> ScriptAssemblies = new HashSet<string> { "Game" };
		/// <summary>Exceptions that scripts threw inside a message, a coroutine or an invoke (each is printed too).</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		public static bool QuitRequested { get; internal set; }
		public static string ActiveSceneName { get; private set; } = string.Empty;
		public static event Action<string> SceneLoaded;

		// ---------------------------------------------------------------- the loop

		/// <summary>Clears every object and loads the named scene now.</summary>
		public static void Start(string scene)
		{
			foreach (GameObject go in objects.ToArray()) if (go.tr.parent == null) DestroyNow(go);
			coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); sceneRequests.Clear();
			QuitRequested = false;
			BuildScene(scene, false);
		}

		public static void RunFrames(int n) { for (int i = 0; i < n && !QuitRequested; i++) RunFrame(); }

		/// <summary>Runs frames until the condition holds (true) or maxFrames have run (false).</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames && !QuitRequested; i++) { if (condition()) return true; RunFrame(); }
			return condition();
		}

		public static void RunFrame()
		{
			WWW.WaitForPending();
			Input.BeginFrame();
			Input.DeliverTap();
			RunStarts();
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && mb.isActiveAndEnabled) Call(mb, "Update", null, false);
			RunInvokes();
			RunCoroutines(false);
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && mb.isActiveAndEnabled) Call(mb, "LateUpdate", null, false);
			RunCoroutines(true);
			RunDestroys();
			RunSceneRequests();
			Time.Advance();
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 8; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in behaviours.ToArray())
				{
					if (mb.started || !mb.awakened || !mb.isActiveAndEnabled) continue;
					mb.started = true; any = true;
					object r = Call(mb, "Start", null, false);
					if (r is IEnumerator e) StartCoroutine(mb, e, null);
				}
				if (!any) break;
			}
		}

		// ---------------------------------------------------------------- objects and components

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static Component Construct(Type type, GameObject go)
		{
			GameObject prev = Component.constructingFor;
			Component.constructingFor = go;
			try { return (Component)Activator.CreateInstance(type, true); }
			finally { Component.constructingFor = prev; }
		}

		internal static Component AddComponent(GameObject go, Type type, bool fill)
		{
			if (type == typeof(Transform)) return go.tr;
			Component c;
			try { c = Construct(type, go); }
			catch (TargetInvocationException e) { Report(e.InnerException); return null; }
			go.components.Add(c);
			if (c is MonoBehaviour mb)
			{
				behaviours.Add(mb);
				if (fill) FillFields(mb, mb.transform, 0);
				if (go.activeInHierarchy) Activate(mb);
			}
			return c;
		}

		static void Activate(MonoBehaviour mb)
		{
			if (mb.destroyed) return;
			if (!mb.awakened)
			{
				mb.awakened = true;
				object r = Call(mb, "Awake", null, false);
				if (r is IEnumerator e) StartCoroutine(mb, e, null);
			}
			if (mb.enabledFlag && !mb.enableNotified && !mb.destroyed && mb.go.activeInHierarchy)
			{
				mb.enableNotified = true;
				Call(mb, "OnEnable", null, false);
			}
		}

		static void Deactivate(MonoBehaviour mb)
		{
			if (!mb.enableNotified) return;
			mb.enableNotified = false;
			Call(mb, "OnDisable", null, false);
		}

		internal static void SetActive(GameObject go, bool value)
		{
			bool was = go.activeInHierarchy;
			go.activeSelfFlag = value;
			ActiveChanged(go, was);
		}

		internal static void ActiveChanged(GameObject go, bool was)
		{
			if (go.destroyed) return;
			bool now = go.activeInHierarchy;
			if (was == now) return;
			if (now) ActivateTree(go); else DeactivateTree(go);
		}

		static void ActivateTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (!go.activeInHierarchy) return;
				if (c is MonoBehaviour mb) Activate(mb);
			}
			foreach (Transform t in go.tr.Children()) if (t.gameObject.activeSelfFlag && go.activeInHierarchy) ActivateTree(t.gameObject);
		}

		static void DeactivateTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb) { Deactivate(mb); StopCoroutines(mb, r => true); }
			foreach (Transform t in go.tr.Children()) if (t.gameObject.activeSelfFlag) DeactivateTree(t.gameObject);
		}

		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.enabledFlag == value) return;
			b.enabledFlag = value;
			if (b is MonoBehaviour mb && !mb.destroyed && mb.go.activeInHierarchy)
			{
				if (value) Activate(mb); else Deactivate(mb);
			}
		}

		// ---------------------------------------------------------------- destroying

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void RunDestroys()
		{
			foreach (var e in destroyQueue.ToArray())
			{
				if (e.Value > Time.time + 1e-5f) continue;
				destroyQueue.Remove(e);
				DestroyNow(e.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			if (obj is GameObject go) DestroyObject(go);
			else if (obj is Transform t) DestroyObject(t.gameObject);
			else if (obj is Component c) DestroyComponent(c);
			else obj.destroyed = true;
		}

		static void DestroyObject(GameObject go)
		{
			if (go.destroyed) return;
			foreach (Transform t in go.tr.Children()) DestroyObject(t.gameObject);
			foreach (Component c in go.components.ToArray()) if (!(c is Transform)) DestroyComponent(c);
			if (go.tr.parent != null) go.tr.parent.children.Remove(go.tr);
			go.tr.destroyed = true;
			go.destroyed = true;
			objects.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed || c is Transform) return;
			if (c is MonoBehaviour mb)
			{
				Deactivate(mb);
				if (mb.awakened) Call(mb, "OnDestroy", null, false);
				StopCoroutines(mb, r => true);
				invokes.RemoveAll(i => i.owner == mb);
				behaviours.Remove(mb);
			}
			c.go.components.Remove(c);
			c.destroyed = true;
		}

		// ---------------------------------------------------------------- messages

		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.AssemblyQualifiedName + ":" + name;
			if (methodCache.TryGetValue(key, out MethodInfo[] found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition && !list.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition())) list.Add(m);
			return methodCache[key] = list.ToArray();
		}

		/// <summary>Calls the named method (any visibility) with one argument or none; its exception is printed and kept.</summary>
		public static object Call(object target, string name, object value, bool hasValue)
		{
			MethodInfo[] ms = Methods(target.GetType(), name);
			if (ms.Length == 0) return null;
			// as Unity: the overload that takes the value, else the one without parameters
			MethodInfo m = ms.FirstOrDefault(x => x.GetParameters().Length == (hasValue ? 1 : 0)
					&& (!hasValue || value == null ? !x.GetParameters().Any(p => p.ParameterType.IsValueType) : x.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
				?? ms.FirstOrDefault(x => x.GetParameters().Length == 0) ?? ms[0];
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { hasValue ? value : null };
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
			catch (ArgumentException e) { Report(e); }
			return null;
		}

		internal static bool HasMethod(object target, string name) { return Methods(target.GetType(), name).Length > 0; }

		internal static void Send(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
		{
			if (go.destroyed) return;
			bool found = false;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed || !HasMethod(c, name)) continue;
				found = true;
				Call(c, name, value, hasValue);
			}
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogWarning("SendMessage " + name + " has no receiver on " + go.name);
		}

		/// <summary>Keeps and prints an exception a script threw (plug-ins that call scripts report theirs here).</summary>
		public static void Report(Exception e)
		{
			Errors.Add(e);
			Debug.LogException(e);
		}

		// ---------------------------------------------------------------- coroutines and invokes

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive");
				return null;
			}
			Coroutine c = new Coroutine { routine = routine, methodName = name, owner = owner, startFrame = Time.frameCount };
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.owner == owner && which(c)) { c.finished = true; coroutines.Remove(c); }
		}

		static void Advance(Coroutine c)
		{
			while (!c.finished)
			{
				IEnumerator top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Report(e); Finish(c); return; }
				if (c.finished) return;
				if (!moved)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) { Finish(c); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested && !(y is WWW)) { c.stack.Push(nested); continue; }
				c.waitingOn = y;
				c.resumeAt = y is WaitForSeconds w ? Time.time + w.seconds : 0f;
				c.waitEndOfFrame = y is WaitForEndOfFrame;
				return;
			}
		}

		static void Finish(Coroutine c) { c.finished = true; coroutines.Remove(c); }

		static bool Ready(Coroutine c)
		{
			object y = c.waitingOn;
			if (y is WaitForSeconds) return Time.time + 1e-5f >= c.resumeAt;
			if (y is WWW www) return www.isDone;
			if (y is AsyncOperation op) return op.isDone;
			if (y is Coroutine other) return other.finished;
			if (y is CustomYieldInstruction cy) return !cy.keepWaiting;
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.finished || c.waitEndOfFrame != endOfFrame) continue;
				if (c.startFrame == Time.frameCount && !endOfFrame && !(c.waitingOn is Coroutine)) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) continue;
				if (Ready(c)) Advance(c);
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, at = Time.time + time, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method) { invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method)); }
		internal static bool IsInvoking(MonoBehaviour owner, string method) { return invokes.Any(i => i.owner == owner && (method == null || i.method == method)); }

		static void RunInvokes()
		{
			foreach (InvokeEntry i in invokes.ToArray())
			{
				if (i.at > Time.time + 1e-5f || !invokes.Contains(i)) continue;
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (!i.owner.gameObject.activeInHierarchy) continue;
				if (i.repeat > 0f) i.at += i.repeat; else invokes.Remove(i);
				Call(i.owner, i.method, null, false);
			}
		}

		// ---------------------------------------------------------------- placeholders

		internal static GameObject MakePlaceholder(string name, Transform parent)
		{
			GameObject go = new GameObject(name, true);
			if (parent != null) go.tr.SetParent(parent, false);
			return go;
		}

		static bool IsScript(Type t) { return ScriptAssemblies.Contains(t.Assembly.GetName().Name); }

		/// <summary>A component that a placeholder object lacks, made on first use. On a placeholder that stands for a
		/// scene reference, a script that the scene already holds is the one handed back, but not one that stands under
		/// another object's placeholder (a lookup under an object finds what is under that object).</summary>
		internal static Component MakePlaceholderComponent(GameObject go, Type type)
		{
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || type.ContainsGenericParameters) return null;
			if (go.fieldPlaceholder && IsScript(type))
			{
				Object existing = FindActive(type).FirstOrDefault(c => { Transform t = ((Component)c).transform; while (t != null && !t.gameObject.fieldPlaceholder) t = t.parent; return t == null || t.parent == go.tr.parent; });
				if (existing != null) return (Component)existing;
			}
			return AddComponent(go, type, true);
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f)) yield return f;
		}

		/// <summary>Gives a scene script what the scene would: blank placeholders for its unset object references,
		/// empty arrays, lists and strings, and new instances of its serializable classes.</summary>
		static void FillFields(object target, Transform owner, int depth)
		{
			if (depth > 6 || (target is MonoBehaviour && !IsScript(target.GetType()))) return;
			foreach (FieldInfo f in SerializedFields(target.GetType()))
			{
				if (f.IsDefined(typeof(HideInInspector), true)) continue;
				if (f.GetValue(target) is Array arr && IsObjectRef(arr.GetType().GetElementType()))
				{
					// an array sized by the script: each empty slot gets its own placeholder child
					for (int i = 0; i < arr.Length; i++)
						if (arr.GetValue(i) == null) arr.SetValue(PlaceholderRef(arr.GetType().GetElementType(), f.Name + i, owner, true), i);
					continue;
				}
				if (f.GetValue(target) != null) continue;
				object v = Blank(f.FieldType, f.Name, owner, depth);
				if (v != null) f.SetValue(target, v);
			}
		}

		static bool IsObjectRef(Type t)
		{
			return t == typeof(GameObject) || t == typeof(Transform) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface);
		}

		/// <summary>The object a reference field stands for: the child of that name when the scene or prefab table made
		/// one (for an array's element, also one deeper down), else a new placeholder child; with the asked component
		/// (the one it holds, else a new one).</summary>
		static object PlaceholderRef(Type ft, string name, Transform owner, bool deep = false)
		{
			Transform made = owner.children.FirstOrDefault(c => c.name == name && !c.destroyed)
				?? (deep ? Descendants(owner.gameObject).Select(g => g.tr).FirstOrDefault(c => c.name == name && !c.destroyed) : null);
			GameObject child = made != null ? made.gameObject : MakePlaceholder(name, owner);
			child.fieldPlaceholder = true;
			if (ft == typeof(GameObject)) return child;
			if (ft == typeof(Transform)) return child.tr;
			return child.components.FirstOrDefault(c => !c.destroyed && ft.IsInstanceOfType(c)) ?? AddComponent(child, ft, true);
		}

		static object Blank(Type ft, string name, Transform owner, int depth, bool element = false)
		{
			if (ft == typeof(string)) return string.Empty;
			if (ft.IsArray)
			{
				int n = buildArrays != null && buildArrays.TryGetValue(name, out int size) ? size : 0;
				Array a = Array.CreateInstance(ft.GetElementType(), n);
				for (int i = 0; i < n; i++) a.SetValue(Blank(ft.GetElementType(), name + i, owner, depth, true), i);
				return a;
			}
			if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(ft);
				int n = buildArrays != null && buildArrays.TryGetValue(name, out int size) ? size : 0;
				for (int i = 0; i < n; i++) list.Add(Blank(ft.GetGenericArguments()[0], name + i, owner, depth, true));
				return list;
			}
			if (ft == typeof(GameObject) || ft == typeof(Transform) || typeof(Component).IsAssignableFrom(ft))
			{
				if (ft != typeof(GameObject) && (ft.IsAbstract || ft.IsInterface)) return null;
				// an element of an array or list may be made deeper down (e.g. grouped under a set)
				Transform named = owner.children.FirstOrDefault(c => !c.destroyed && c.name == name)
					?? (element ? Descendants(owner.gameObject).Select(g => g.tr).FirstOrDefault(c => !c.destroyed && c.name == name) : null);
				if (named != null)
					return ft == typeof(GameObject) ? named.gameObject : ft == typeof(Transform) ? (object)named : named.gameObject.GetComponent(ft);
				if (IsScript(ft))
				{
					Object existing = (Object)InTree(owner.root.gameObject, ft) ?? FindActive(ft).FirstOrDefault();
					if (existing != null) return existing;
				}
				return PlaceholderRef(ft, name, owner);
			}
			if (typeof(Object).IsAssignableFrom(ft))
				return ft.IsAbstract ? null : Activator.CreateInstance(ft, true);
			if (ft.IsClass && ft.IsSerializable && !ft.IsAbstract && ft.GetConstructor(Type.EmptyTypes) != null && !typeof(Delegate).IsAssignableFrom(ft))
			{
				object o = Activator.CreateInstance(ft);
				FillFields(o, owner, depth + 1);
				return o;
			}
			return null;
		}

		// ---------------------------------------------------------------- instantiating

		internal static Object Clone(Object original, Transform parent)
		{
			if (original is GameObject go) return CloneTree(go, parent, null, out _);
			if (original is Component c)
			{
				CloneTree(c.gameObject, parent, c, out Component copy);
				return copy;
			}
			Object asset = original.CloneAsset();
			asset.name = original.name + "(Clone)";
			return asset;
		}

		static GameObject CloneTree(GameObject original, Transform parent, Component wanted, out Component wantedCopy)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CopyObjects(original, map, pairs);
			root.name = original.name + "(Clone)";
			bool active = root.activeSelfFlag;
			root.activeSelfFlag = false;
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
			root.tr.SetParent(parent, false);
			if (parent == null) root.tr.localPosition = original.tr.position;
			SetActive(root, active);
			wantedCopy = wanted != null && map.TryGetValue(wanted, out object w) ? (Component)w : null;
			return root;
		}

		static GameObject CopyObjects(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject dst = new GameObject(src.name, src.placeholder) { tag = src.tag, layer = src.layer };
			dst.activeSelfFlag = src.activeSelfFlag;
			dst.tr.localPosition = src.tr.localPosition;
			dst.tr.localRotation = src.tr.localRotation;
			dst.tr.localScale = src.tr.localScale;
			map[src] = dst; map[src.tr] = dst.tr;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = Construct(c.GetType(), dst);
				if (c is Behaviour b) ((Behaviour)copy).enabledFlag = b.enabledFlag;
				dst.components.Add(copy);
				if (copy is MonoBehaviour mb) behaviours.Add(mb);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in src.tr.children)
			{
				if (child.destroyed) continue;
				GameObject cc = CopyObjects(child.gameObject, map, pairs);
				cc.tr.SetParent(dst.tr, false);
			}
			return dst;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool engineState = t.Assembly == typeof(Object).Assembly;
					if (!engineState && !Serialized(f)) continue;
					if (engineState && (f.Name == "go" || f.IsInitOnly)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
			if (v is Array a)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) list.Add(CopyValue(e, map));
				return list;
			}
			if (t.IsSerializable && t.IsClass && t.GetConstructor(Type.EmptyTypes) != null)
			{
				object copy = Activator.CreateInstance(t);
				CopyFields(v, copy, map);
				return copy;
			}
			return v;
		}

		// ---------------------------------------------------------------- finding

		internal static Type FindType(string name)
		{
			foreach (string script in ScriptAssemblies)
				try { Assembly.Load(script); } catch (System.IO.IOException) { }
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name, false);
				if (t != null) return t;
			}
			// GetComponent("Animation") and the scene table name the engine's own components
			// without their namespace, as Unity does.
			if (name.IndexOf('.') < 0) return typeof(GameObject).Assembly.GetType("UnityEngine." + name, false);
			return null;
		}

		internal static List<Object> FindActive(Type type)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type == typeof(GameObject) || type == typeof(Object)) { list.Add(go); continue; }
				foreach (Component c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
			}
			return list;
		}

		static IEnumerable<GameObject> Roots() { return objects.Where(g => !g.destroyed && !g.isAsset && g.tr.parent == null).ToList(); }

		/// <summary>The engine's GameObject.Find: an active object by name, or by a path of names from a root.</summary>
		internal static GameObject FindByPath(string path)
		{
			if (string.IsNullOrEmpty(path)) return null;
			if (path.IndexOf('/') < 0) return objects.FirstOrDefault(g => !g.destroyed && g.name == path && g.activeInHierarchy);
			string[] parts = path.Trim('/').Split('/');
			foreach (GameObject root in Roots())
			{
				foreach (GameObject start in path.StartsWith("/") ? new[] { root } : Descendants(root))
				{
					if (start.name != parts[0]) continue;
					Transform t = start.tr;
					for (int i = 1; i < parts.Length && t != null; i++) t = t.children.FirstOrDefault(c => !c.destroyed && c.name == parts[i]);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
			}
			return null;
		}

		static IEnumerable<GameObject> Descendants(GameObject go)
		{
			yield return go;
			foreach (Transform c in go.tr.Children()) foreach (GameObject d in Descendants(c.gameObject)) yield return d;
		}

		// ---------------------------------------------------------------- scenes

		internal static AsyncOperation RequestScene(string name, bool additive)
		{
			AsyncOperation op = new AsyncOperation();
			sceneRequests.Add(new SceneRequest { name = name, additive = additive, op = op });
			return op;
		}

		static void RunSceneRequests()
		{
			while (sceneRequests.Count > 0)
			{
				SceneRequest r = sceneRequests[0];
				sceneRequests.RemoveAt(0);
				BuildScene(r.name, r.additive);
				r.op.Complete();
			}
		}

		static void BuildScene(string name, bool additive)
		{
			if (!additive)
			{
				foreach (GameObject go in Roots()) if (!go.keepOnLoad) DestroyNow(go);
				ActiveSceneName = name;
			}
			if (!Scenes.TryGetValue(name, out string[] entries))
			{
				Debug.LogWarning("Scene '" + name + "' is not in the scene table; it comes up empty");
				entries = new string[0];
			}
			List<GameObject> made = new List<GameObject>();
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			List<KeyValuePair<string, string>> buttons = new List<KeyValuePair<string, string>>();
			List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();
			List<string> links = new List<string>();
			List<GameObject> inactive = new List<GameObject>();
			buildArrays = ArraySizes(entries);
			foreach (string entry in entries)
			{
				if (buildArrays.ContainsKey(entry.TrimEnd(']').Split('[')[0]) && entry.EndsWith("]")) continue;
				if (entry.StartsWith("!")) { inactive.Add(ScenePath(entry.Substring(1), made)); continue; }	// "!path": saved inactive
				int at = entry.IndexOf('@');
				if (at >= 0) { values.Add(new KeyValuePair<string, string>(entry.Substring(0, at), entry.Substring(at + 1))); continue; }
				int gt = entry.IndexOf('>');
				if (gt >= 0) { buttons.Add(new KeyValuePair<string, string>(entry.Substring(0, gt), entry.Substring(gt + 1))); continue; }
				int eq = entry.IndexOf('=');
				// "path#Tag=Scripts" (only scripts after '=') is a tagged object, "path#field=path" a link
				if (entry.IndexOf('#') >= 0 && !(eq > entry.IndexOf('#') && entry.Substring(eq + 1).Split(',').All(tn => typeof(Component).IsAssignableFrom(FindType(tn.Trim())))))
				{ links.Add(entry); continue; }
				string path = eq < 0 ? entry : entry.Substring(0, eq);
				string[] types = (eq < 0 ? entry : entry.Substring(eq + 1)).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				int hash = path.IndexOf('#');		// "path#Tag": the object's tag
				GameObject go = ScenePath(hash < 0 ? path : path.Substring(0, hash), made);
				if (hash >= 0) go.tag = path.Substring(hash + 1);
				foreach (string tn in types)
				{
					Type t = FindType(tn.Trim()) ?? FindType("UnityEngine." + tn.Trim());
					if (t == null) { Debug.LogWarning("Scene '" + name + "': script " + tn + " is not in the build"); continue; }
					Component c = Construct(t, go);
					go.components.Add(c);
					if (c is MonoBehaviour mb) { behaviours.Add(mb); scripts.Add(mb); }
				}
			}
			foreach (string link in links)
			{
				int hash = link.IndexOf('#'), eq = link.IndexOf('=');
				Link(ScenePath(link.Substring(0, hash), made), link.Substring(hash + 1, eq - hash - 1), ScenePath(link.Substring(eq + 1), made));
			}
			foreach (MonoBehaviour mb in scripts) FillFields(mb, mb.transform, 0);
			buildArrays = null;
			foreach (var b in buttons) AddButton(ScenePath(b.Key, made), b.Value);
			foreach (var v in values) SetValue(ScenePath(v.Key, made), v.Value);
			// As in Unity, every object of the scene is active before the first Awake (one may look up another).
			List<GameObject> roots = made.Where(go => go.tr.parent == null).ToList();
			foreach (GameObject go in roots) go.activeSelfFlag = true;
			foreach (GameObject go in inactive) go.activeSelfFlag = false;
			foreach (GameObject go in roots) if (go.activeSelfFlag && !go.destroyed) ActivateTree(go);
			SceneLoaded?.Invoke(name);
		}

		/// <summary>Gives a placeholder prefab (an asset) the scripts and button messages that the prefab table names.</summary>
		internal static void BuildPrefab(GameObject root, string[] entries)
		{
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			List<KeyValuePair<string, string>> buttons = new List<KeyValuePair<string, string>>();
			List<string> links = new List<string>();
			List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();
			Dictionary<string, int> arrays = ArraySizes(entries);
			foreach (string entry in entries)
			{
				if (entry.EndsWith("]") && arrays.ContainsKey(entry.TrimEnd(']').Split('[')[0])) continue;
				int at = entry.IndexOf('@');
				if (at >= 0) { values.Add(new KeyValuePair<string, string>(entry.Substring(0, at), entry.Substring(at + 1))); continue; }
				int gt = entry.IndexOf('>'), eq = entry.IndexOf('=');
				if (gt >= 0) { buttons.Add(new KeyValuePair<string, string>(entry.Substring(0, gt), entry.Substring(gt + 1))); continue; }
				if (entry.IndexOf('#') >= 0) { links.Add(entry); continue; }
				string path = eq < 0 ? string.Empty : entry.Substring(0, eq);
				GameObject go = path.Length == 0 ? root : root.tr.Find(path).gameObject;
				foreach (string tn in entry.Substring(eq + 1).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
				{
					Type t = FindType(tn.Trim()) ?? FindType("UnityEngine." + tn.Trim());
					if (t == null) { Debug.LogWarning("Prefab '" + root.name + "': script " + tn + " is not in the build"); continue; }
					Component c = Construct(t, go);
					go.components.Add(c);
					if (c is MonoBehaviour mb) { behaviours.Add(mb); scripts.Add(mb); }
				}
			}
			foreach (string link in links)
			{
				int hash = link.IndexOf('#'), eq = link.IndexOf('=');
				Transform at = hash == 0 ? root.tr : root.tr.Find(link.Substring(0, hash)), to = eq == link.Length - 1 ? root.tr : root.tr.Find(link.Substring(eq + 1));
				Link(at.gameObject, link.Substring(hash + 1, eq - hash - 1), to.gameObject);
			}
			Dictionary<string, int> outer = buildArrays;
			buildArrays = arrays;
			foreach (MonoBehaviour mb in scripts) FillFields(mb, mb.transform, 0);
			buildArrays = outer;
			foreach (var b in buttons) AddButton(b.Key.Length == 0 ? root : root.tr.Find(b.Key).gameObject, b.Value);
			foreach (var v in values) SetValue(v.Key.Length == 0 ? root : root.tr.Find(v.Key).gameObject, v.Value);
		}

		/// <summary>A value that a scene or a prefab would give a script's field or property ("Type.field=Value": a number,
		/// true/false, an enum name, a text, x,y,z for a vector, e.g. UnityEngine.Transform.localPosition, or names a,b for
		/// clips, e.g. UnityEngine.Animation.animations); the object gets
		/// the script when it lacks it.</summary>
		static void SetValue(GameObject go, string assignment)
		{
			int eq = assignment.IndexOf('='), dot = assignment.LastIndexOf('.', eq);
			// "Type.field.member=Value": a member of a serializable class held in the script's field
			int typeEnd = dot;
			while (FindType(assignment.Substring(0, typeEnd)) == null && assignment.LastIndexOf('.', typeEnd - 1) > 0) typeEnd = assignment.LastIndexOf('.', typeEnd - 1);
			Type t = FindType(assignment.Substring(0, typeEnd));
			if (t == null) { Debug.LogWarning("Value for " + go.name + ": script " + assignment.Substring(0, dot) + " is not in the build"); return; }
			Component c = t == typeof(Transform) ? go.tr : go.components.FirstOrDefault(x => !x.destroyed && t.IsInstanceOfType(x)) ?? AddComponent(go, t, true);
			object holder = c;
			foreach (string outer in typeEnd < dot ? assignment.Substring(typeEnd + 1, dot - typeEnd - 1).Split('.') : new string[0])
			{
				FieldInfo of = holder.GetType().GetField(outer, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				object inner = of.GetValue(holder);
				if (inner == null) { inner = Activator.CreateInstance(of.FieldType); of.SetValue(holder, inner); }
				holder = inner;
			}
			t = holder.GetType();
			string member = assignment.Substring(dot + 1, eq - dot - 1);
			FieldInfo f = t.GetField(member, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			PropertyInfo p = f == null ? t.GetProperty(member, BindingFlags.Instance | BindingFlags.Public) : null;
			Type mt = f != null ? f.FieldType : p.PropertyType;
			string text = assignment.Substring(eq + 1);
			System.Globalization.CultureInfo inv = System.Globalization.CultureInfo.InvariantCulture;
			float[] xyz = mt == typeof(Vector3) ? text.Split(',').Select(x => float.Parse(x, inv)).ToArray() : null;
			object value = text == "null" && !mt.IsValueType ? null	// a reference left empty (None)
				: mt == typeof(AnimationClip[]) ? text.Split(',').Select(n => new AnimationClip { name = n }).ToArray()	// blank clips by name
				: xyz != null ? new Vector3(xyz[0], xyz[1], xyz.Length > 2 ? xyz[2] : 0f)
				: mt.IsEnum ? Enum.Parse(mt, text)
				: mt == typeof(string) ? text
				: Convert.ChangeType(text, mt, inv);
			if (f != null) f.SetValue(holder, value); else p.SetValue(holder, value);
		}

		/// <summary>Points the reference field of that name of the object's scripts at another object (or its component).</summary>
		static void Link(GameObject at, string field, GameObject to)
		{
			foreach (MonoBehaviour mb in at.components.OfType<MonoBehaviour>())
			{
				FieldInfo f = mb.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (f != null) f.SetValue(mb, f.FieldType == typeof(GameObject) ? to : f.FieldType == typeof(Transform) ? (object)to.tr : to.GetComponent(f.FieldType));
			}
		}

		static Dictionary<string, int> ArraySizes(string[] entries)
		{
			Dictionary<string, int> sizes = new Dictionary<string, int>();
			foreach (string entry in entries)
			{
				int open = entry.IndexOf('[');
				if (open > 0 && entry.EndsWith("]") && entry.IndexOfAny(new[] { '=', '>', '/' }) < 0 && int.TryParse(entry.Substring(open + 1, entry.Length - open - 2), out int n))
					sizes[entry.Substring(0, open)] = n;
			}
			return sizes;
		}

		/// <summary>The button message that a prefab or a scene would give the object: its target is the nearest object at or
		/// above it whose scripts define the function, else an active object whose scripts define it.</summary>
		/// <summary>A table button's receiver again, for a prefab's button whose receiver in an earlier scene is gone: the
		/// nearest ancestor with a script that defines the function, else an active script that does.</summary>
		public static GameObject ButtonReceiver(GameObject button, string function)
		{
			Func<Component, bool> defines = c => c is MonoBehaviour && !c.destroyed && Methods(c.GetType(), function).Length > 0;
			for (Transform t = button.tr; t != null; t = t.parent)
				if (t.gameObject.components.Any(defines)) return t.gameObject;
			return (FindActive(typeof(MonoBehaviour)).Cast<Component>().FirstOrDefault(defines))?.gameObject;
		}

		static void AddButton(GameObject button, string function)
		{
			Type bm = FindType("UIButtonMessage");
			if (bm == null) return;
			Func<Component, bool> defines = c => c is MonoBehaviour && Methods(c.GetType(), function).Length > 0;
			GameObject target = null;
			for (Transform t = button.tr; t != null && target == null; t = t.parent)
				if (t.gameObject.components.Any(defines)) target = t.gameObject;
			if (target == null) target = (FindActive(typeof(MonoBehaviour)).Cast<Component>().FirstOrDefault(defines))?.gameObject;
			// a script of the scene being built (not active yet)
			if (target == null) target = objects.Where(g => !g.destroyed).SelectMany(g => g.components).FirstOrDefault(c => !c.destroyed && defines(c))?.gameObject;
			Component msg = button.components.FirstOrDefault(c => bm.IsInstanceOfType(c)) ?? AddComponent(button, bm, false);
			bm.GetField("target").SetValue(msg, target);
			bm.GetField("functionName").SetValue(msg, function);
		}

		static Component InTree(GameObject root, Type type)
		{
			foreach (GameObject go in Descendants(root))
				foreach (Component c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		static GameObject ScenePath(string path, List<GameObject> made)
		{
			Transform t = null;
			foreach (string part in path.Split('/'))
			{
				Transform next = t == null
					? made.FirstOrDefault(g => g.tr.parent == null && g.name == part)?.tr
					: t.children.FirstOrDefault(c => c.name == part);
				if (next == null)
				{
					GameObject go = new GameObject(part, true);
					go.activeSelfFlag = t != null;
					if (t != null) go.tr.SetParent(t, false);
					made.Add(go);
					next = go.tr;
				}
				t = next;
			}
			return t.gameObject;
		}

		// ---------------------------------------------------------------- the host's input and screen

		/// <summary>A tap on the screen, and on the object at this path when one is given: the press and click
		/// messages that the UI camera sends, over two frames.</summary>
		public static bool Tap(string path)
		{
			GameObject target = string.IsNullOrEmpty(path) ? null : FindByPath(path);
			if (!string.IsNullOrEmpty(path) && target == null) return false;
			Input.QueueTap(target);
			RunFrame();
			RunFrame();
			return true;
		}

		/// <summary>A long press on the object at path: pressed, held for the given frames, then released.</summary>
		public static bool Hold(string path, int frames)
		{
			GameObject target = FindByPath(path);
			if (target == null) return false;
			Input.QueueTap(target, frames);
			RunFrames(frames + 2);
			return true;
		}

		internal static void PressMessages(GameObject target, bool down)
		{
			if (Object.IsNull(target) || !target.activeInHierarchy) return;
			// A disabled collider is not hit by the UI camera.
			if (target.components.Any(c => c is Collider col && !c.destroyed && !col.enabled)) return;
			Send(target, "OnPress", down, true, SendMessageOptions.DontRequireReceiver);
			if (!down) Send(target, "OnClick", null, false, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>The active hierarchy, one object a line, with the texts that its components show.</summary>
		public static string Show()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("[scene " + ActiveSceneName + "]");
			foreach (GameObject root in Roots()) ShowTree(root, 0, sb);
			return sb.ToString();
		}

		/// <summary>The active object at path and what is under it, as Show, with each object's local position and the
		/// sprite it shows (what a look at that part of the screen would tell).</summary>
		public static string Show(string path)
		{
			GameObject go = FindByPath(path);
			if (go == null) return "no active object: " + path + "\n";
			StringBuilder sb = new StringBuilder();
			ShowTree(go, 0, sb, true);
			return sb.ToString();
		}

		static void ShowTree(GameObject go, int depth, StringBuilder sb, bool detail = false)
		{
			if (!go.activeInHierarchy) return;
			sb.Append(' ', depth * 2).Append(go.name);
			if (detail) sb.Append(" @").Append(go.tr.localPosition.x).Append(',').Append(go.tr.localPosition.y);
			foreach (Component c in go.components)
			{
				if (!(c is Behaviour b) || !b.enabledFlag) continue;
				PropertyInfo p = c.GetType().GetProperty("text", typeof(string));
				if (detail && (p == null || p.GetIndexParameters().Length > 0)) p = c.GetType().GetProperty("spriteName", typeof(string));
				if (p == null || p.GetIndexParameters().Length > 0) continue;
				string text = p.GetValue(c) as string;
				if (!string.IsNullOrEmpty(text)) sb.Append(p.Name == "spriteName" ? " [" : " \"").Append(text.Replace("\n", "\\n")).Append(p.Name == "spriteName" ? ']' : '"');
			}
			sb.AppendLine();
			foreach (Transform c in go.tr.Children()) ShowTree(c.gameObject, depth + 1, sb, detail);
		}
	}
}
