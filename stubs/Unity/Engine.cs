// Engine stand-in: the engine core behind the UnityEngine API (object registry, lifecycle, coroutines, destroy queue, cloning, placeholder content).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine {
	internal static class Engine {
		internal static readonly object Sync = new object();
		internal const int FillDepthLimit = 6;
		internal static int ArrayLength = 4;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<KeyValuePair<float, Object>> delayedDestroys = new List<KeyValuePair<float, Object>>();
		static readonly Dictionary<Type, Callbacks> callbacks = new Dictionary<Type, Callbacks>();
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// Registry

		internal static void Register(GameObject go) { lock (Sync) objects.Add(go); }

		internal static List<GameObject> LiveObjects() {
			List<GameObject> all;
			lock (Sync) all = new List<GameObject>(objects);
			all.RemoveAll(g => !g.IsLive);
			return all;
		}

		internal static List<GameObject> Roots() {
			List<GameObject> all = LiveObjects();
			all.RemoveAll(g => g.transform.m_Parent != null);
			return all;
		}

		internal static List<GameObject> Subtree(GameObject go) {
			List<GameObject> result = new List<GameObject>();
			AddSubtree(go.transform, result);
			return result;
		}
		static void AddSubtree(Transform t, List<GameObject> result) {
			result.Add(t.m_GameObject);
			foreach (Transform c in t.Children()) AddSubtree(c, result);
		}

		internal static string PathOf(GameObject go) {
			string path = go.name;
			for (Transform t = go.transform.m_Parent; t != null; t = t.m_Parent) path = t.name + "/" + path;
			return path;
		}

		// Activation and lifecycle

		internal sealed class Callbacks {
			public MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnGUI, OnDisable, OnDestroy, OnApplicationQuit, OnApplicationPause, OnMouseDown;
		}

		internal static Callbacks CallbacksOf(Type type) {
			lock (callbacks) {
				Callbacks cb;
				if (callbacks.TryGetValue(type, out cb)) return cb;
				cb = new Callbacks();
				foreach (FieldInfo f in typeof(Callbacks).GetFields()) f.SetValue(cb, FindCallback(type, f.Name));
				callbacks[type] = cb;
				return cb;
			}
		}
		static MethodInfo FindCallback(Type type, string name) {
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Declared)) {
					if (m.Name != name || m.IsGenericMethod) continue;
					ParameterInfo[] p = m.GetParameters();
					if (p.Length == 0 || (name == "OnApplicationPause" && p.Length == 1 && p[0].ParameterType == typeof(bool))) return m;
				}
			return null;
		}

		internal static object Call(MethodInfo m, object target, params object[] args) {
			if (m == null) return null;
			if (m.GetParameters().Length == 0) args = null;
			try {
				return m.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Exception inner = e.InnerException ?? e;
				string text = inner.ToString();
				int cut = text.IndexOf("  at (wrapper managed-to-native) System.Reflection.");
				if (cut < 0) cut = text.IndexOf("  at System.Reflection.");
				Player.WriteLog("Exception: " + (cut > 0 ? text.Substring(0, cut).TrimEnd() : text));
			} catch (Exception e) {
				Debug.LogException(e);
			}
			return null;
		}

		internal static List<GameObject> ActiveSubtree(GameObject go) {
			if (!go.IsLive || !go.activeInHierarchy) return null;
			return Subtree(go);
		}

		internal static void ActivationChanged(GameObject go, List<GameObject> wasActive) {
			if (wasActive != null)
				foreach (GameObject g in wasActive)
					if (!g.activeInHierarchy) DisableObject(g);
			Activate(go);
		}

		internal static void Activate(GameObject go) {
			if (!go.IsLive || !go.activeInHierarchy) return;
			foreach (GameObject g in Subtree(go)) {
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.ComponentsSnapshot()) Wake(c as MonoBehaviour);
			}
		}

		static void Wake(MonoBehaviour mb) {
			if (mb == null || mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) return;
			bool awake = false, enable = false;
			lock (Sync) {
				if (!mb.m_Awoken) {
					mb.m_Awoken = awake = true;
					behaviours.Add(mb);
				}
			}
			if (awake) Call(CallbacksOf(mb.GetType()).Awake, mb);
			lock (Sync) {
				if (mb.m_Enabled && !mb.m_OnEnabled && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) mb.m_OnEnabled = enable = true;
			}
			if (enable) Call(CallbacksOf(mb.GetType()).OnEnable, mb);
		}

		static void DisableObject(GameObject g) {
			foreach (Component c in g.ComponentsSnapshot()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null) continue;
				StopCoroutines(mb, null, null);
				Disable(mb);
			}
		}
		static void Disable(MonoBehaviour mb) {
			if (!mb.m_OnEnabled) return;
			mb.m_OnEnabled = false;
			Call(CallbacksOf(mb.GetType()).OnDisable, mb);
		}

		internal static void EnabledChanged(Behaviour b) {
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || mb.m_GameObject == null || !mb.m_GameObject.IsLive) return;
			if (b.m_Enabled) Wake(mb);
			else Disable(mb);
		}

		// Components and placeholder content

		internal static bool CanAdd(Type t) {
			return t != null && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && !typeof(Transform).IsAssignableFrom(t) && !t.ContainsGenericParameters;
		}

		internal static Component AddComponent(GameObject go, Type t) {
			if (t != null && typeof(Transform).IsAssignableFrom(t)) return go.transform;
			if (!CanAdd(t)) {
				Debug.LogError("AddComponent: '" + t + "' is not a component type that can be added.");
				return null;
			}
			if (go.m_Destroyed) return null;
			Component c;
			try {
				c = (Component)Activator.CreateInstance(t, true);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
			c.m_GameObject = go;
			lock (Sync) go.m_Components.Add(c);
			if (go.m_Placeholder || go.m_FillFields) FillFields(c);
			if (go.IsLive) Wake(c as MonoBehaviour);
			return c;
		}

		internal static bool IsSerialized(FieldInfo f) {
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		static IEnumerable<FieldInfo> InstanceFields(Type type) {
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Declared)) yield return f;
		}

		/// <summary>
		/// Unity leaves an unassigned serialized object reference null. For placeholder objects
		/// this fills each null serialized field instead, with a made-up child object, component or
		/// asset, so code that expects scene wiring finds something to use.
		/// </summary>
		static void FillFields(Component c) {
			GameObject go = c.m_GameObject;
			if (go.m_FillDepth >= FillDepthLimit) return;
			foreach (FieldInfo f in InstanceFields(c.GetType())) {
				if (!IsSerialized(f) || f.GetValue(c) != null) continue;
				string key = f.DeclaringType.Name + "." + f.Name, text;
				if (Player.EmptyFields.Contains(key)) continue;
				object v = MakeValue(f.FieldType, f.Name, FieldOwner(c, f));
				if (v != null) f.SetValue(c, v);
				if (v is Text && Player.FieldTexts.TryGetValue(key, out text)) ((Text)v).text = text;
				Wire(c, f, v);
				if (Player.InactiveFields.Contains(key)) {
					GameObject g = v as GameObject ?? (v is Component ? ((Component)v).m_GameObject : null);
					if (g != null) g.SetActive(false);
				}
			}
		}

		// The scene's persistent onClick listener: the field's Button calls a method of the component (Player.Wiring, by the
		// component's own class first, so that each table wires its base's buttons to its own methods), or, for a popup's
		// button that the scene wires to its controller, a method of the scene's controller.
		static void Wire(Component c, FieldInfo f, object v) {
			string method;
			GameObject g = v as GameObject ?? (v is Component ? ((Component)v).m_GameObject : null);
			if (g == null || (!Player.Wiring.TryGetValue(c.GetType().Name + "." + f.Name, out method) && !Player.Wiring.TryGetValue(f.DeclaringType.Name + "." + f.Name, out method))) return;
			Component target = c;
			MethodInfo m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
			if (m == null && Player.SceneController != null) {
				target = Player.SceneController;
				m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
			}
			if (m != null) ((Button)g.GetComponent(typeof(Button))).onClick.AddListener(() => Call(m, target));
		}

		// The object a field's blank child goes under: the component's own object, or the object of the field the scene nests it in.
		static GameObject FieldOwner(Component c, FieldInfo f) {
			string parent;
			if (!Player.FieldParents.TryGetValue(f.DeclaringType.Name + "." + f.Name, out parent)) return c.m_GameObject;
			FieldInfo pf = Player.FindField(c.GetType(), parent);
			object v = pf == null ? null : pf.GetValue(c);
			if (v == null && pf != null && IsSerialized(pf)) {
				v = MakeValue(pf.FieldType, pf.Name, c.m_GameObject);
				pf.SetValue(c, v);
			}
			GameObject g = v as GameObject ?? (v is Component ? ((Component)v).m_GameObject : null);
			return g ?? c.m_GameObject;
		}

		static bool Fillable(Type t) {
			if (t == typeof(GameObject) || typeof(Transform).IsAssignableFrom(t)) return true;
			if (typeof(Component).IsAssignableFrom(t)) return CanAdd(t);
			return typeof(Object).IsAssignableFrom(t) && t != typeof(Object) && !t.IsAbstract;
		}

		static object MakeValue(Type t, string name, GameObject owner) {
			if (t == typeof(string)) return "";
			if (t.IsArray && t.GetArrayRank() == 1) {
				Type et = t.GetElementType();
				// Unity gives an unset serialized array no elements. Here an array of a fillable
				// type gets ArrayLength placeholder elements, four unless changed, named like
				// buttons[0], buttons[1] after the field.
				Array a = Array.CreateInstance(et, Fillable(et) ? ArrayLength : 0);
				for (int i = 0; i < a.Length; i++) a.SetValue(MakeValue(et, name + "[" + i + "]", owner), i);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
			if (PlainSerializable(t)) return Activator.CreateInstance(t);
			if (!Fillable(t)) return null;
			if (!typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject)) {
				Object o = (Object)Activator.CreateInstance(t, true);
				o.name = name;
				return o;
			}
			GameObject child = new GameObject(name, owner.transform);
			child.m_Placeholder = true;
			child.m_FillDepth = owner.m_FillDepth + 1;
			if (t == typeof(GameObject)) return child;
			if (typeof(Selectable).IsAssignableFrom(t)) child.AddComponent(typeof(Image));
			return child.GetComponent(t);
		}

		// A [Serializable] plain class of the game with a default constructor: Unity's serializer creates such fields and copies them by value.
		static bool PlainSerializable(Type t) {
			return t.IsClass && !t.IsAbstract && t.IsSerializable && t.Assembly == typeof(Engine).Assembly && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && !typeof(UnityEventBase).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null;
		}

		// Instantiate

		sealed class RefEq : IEqualityComparer<object> {
			public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(object o) { return RuntimeHelpers.GetHashCode(o); }
		}

		internal static Object Instantiate(Object original, Transform parent, bool worldStays, bool placed, Vector3 pos, Quaternion rot) {
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			Component comp = original as Component;
			GameObject src = original as GameObject ?? (comp != null ? comp.m_GameObject : null);
			if (src == null) {
				Object copy = original.CloneRaw();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(new RefEq());
			GameObject root = new GameObject(src.name + "(Clone)", (Transform)null);
			root.m_Asset = true;
			CloneInto(src, root, map);
			foreach (KeyValuePair<object, object> pair in map) {
				Component from = pair.Key as Component;
				if (from != null && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			}
			Transform t = root.transform;
			if (parent != null) t.Attach(parent);
			if (placed) {
				t.position = pos;
				t.rotation = rot;
			} else if (parent == null || worldStays) {
				t.position = src.transform.position;
				t.rotation = src.transform.rotation;
			}
			root.m_Asset = false;
			Activate(root);
			return comp != null ? (Object)map[comp] : root;
		}

		static void CloneInto(GameObject src, GameObject dst, Dictionary<object, object> map) {
			map[src] = dst;
			map[src.transform] = dst.transform;
			dst.m_ActiveSelf = src.m_ActiveSelf;
			dst.tag = src.tag;
			dst.m_Placeholder = src.m_Placeholder;
			dst.m_FillFields = src.m_FillFields;
			dst.m_FillDepth = src.m_FillDepth;
			RectTransform s = (RectTransform)src.transform, d = (RectTransform)dst.transform;
			d.localPosition = s.localPosition;
			d.localRotation = s.localRotation;
			d.localScale = s.localScale;
			d.sizeDelta = s.sizeDelta;
			d.pivot = s.pivot;
			foreach (Component c in src.ComponentsSnapshot()) {
				if (c is Transform || c.m_Destroyed) continue;
				Component n;
				try {
					n = (Component)Activator.CreateInstance(c.GetType(), true);
				} catch (TargetInvocationException e) {
					Debug.LogException(e.InnerException ?? e);
					continue;
				}
				n.m_GameObject = dst;
				Behaviour b = c as Behaviour;
				if (b != null) ((Behaviour)n).m_Enabled = b.m_Enabled;
				lock (Sync) dst.m_Components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.Children())
				CloneInto(child.m_GameObject, new GameObject(child.name, dst.transform), map);
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map) {
			foreach (FieldInfo f in InstanceFields(from.GetType())) {
				// UnityEvent fields are not copied, so a clone keeps the event its own constructor
				// made, with no listeners. Unity copies an event's persistent listeners into the
				// clone.
				if (f.IsInitOnly || typeof(UnityEventBase).IsAssignableFrom(f.FieldType)) continue;
				bool engine = f.DeclaringType.Namespace != null && f.DeclaringType.Namespace.StartsWith("UnityEngine");
				if (!engine && (!IsSerialized(f) || !UnitySerializable(f.FieldType))) continue;
				f.SetValue(to, CopyValue(f.GetValue(from), map));
			}
		}

		static bool UnitySerializable(Type t) {
			if (t.IsArray) return UnitySerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return UnitySerializable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsSerializable || (t.IsValueType && t.Namespace == "UnityEngine");
		}

		static object CopyValue(object v, Dictionary<object, object> map) {
			if (v == null) return null;
			object r;
			if (v is Object) return map.TryGetValue(v, out r) ? r : v;
			if (PlainSerializable(v.GetType())) {
				object copy = Activator.CreateInstance(v.GetType());
				foreach (FieldInfo f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (IsSerialized(f)) f.SetValue(copy, CopyValue(f.GetValue(v), map));
				return copy;
			}
			Array a = v as Array;
			if (a != null) {
				Array n = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType)
					for (int i = 0; i < n.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			IList list = v as IList;
			if (list != null && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in list) n.Add(CopyValue(e, map));
				return n;
			}
			return v;
		}

		// Destroy

		internal static void Destroy(Object obj, float t) {
			if (Object.IsNull(obj)) return;
			lock (Sync) {
				if (t <= 0) destroyQueue.Add(obj);
				else delayedDestroys.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
			}
		}

		internal static void DestroyNow(Object o) {
			if (Object.IsNull(o)) return;
			GameObject go = o as GameObject;
			Component comp = o as Component;
			if (comp is Transform) {
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			GameObject owner = go ?? (comp != null ? comp.m_GameObject : null);
			if (owner != null && !owner.IsLive) {
				Debug.LogError("Destroying assets is not permitted to avoid data loss.");
				return;
			}
			if (go == null && comp == null) {
				o.m_Destroyed = true;
				return;
			}
			List<GameObject> all = go != null ? Subtree(go) : new List<GameObject>();
			List<Component> comps = new List<Component>();
			if (go != null) foreach (GameObject g in all) comps.AddRange(g.ComponentsSnapshot());
			else comps.Add(comp);
			foreach (Component c in comps) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null) continue;
				StopCoroutines(mb, null, null);
				Disable(mb);
			}
			foreach (Component c in comps) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.m_Awoken && !mb.m_Destroyed) Call(CallbacksOf(mb.GetType()).OnDestroy, mb);
			}
			lock (Sync) {
				foreach (Component c in comps) {
					c.m_Destroyed = true;
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null) behaviours.Remove(mb);
				}
				if (go == null) {
					comp.m_GameObject.m_Components.Remove(comp);
					return;
				}
				foreach (GameObject g in all) {
					g.m_Destroyed = true;
					objects.Remove(g);
				}
				Transform t = go.transform;
				if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
				t.m_Parent = null;
			}
		}

		static void ProcessDestroys() {
			List<Object> due = new List<Object>();
			lock (Sync) {
				for (int i = 0; i < delayedDestroys.Count; i++)
					if (delayedDestroys[i].Key <= Time.time) { due.Add(delayedDestroys[i].Value); delayedDestroys.RemoveAt(i--); }
			}
			foreach (Object o in due) DestroyNow(o);
			while (true) {
				Object o;
				lock (Sync) {
					if (destroyQueue.Count == 0) return;
					o = destroyQueue[0];
					destroyQueue.RemoveAt(0);
				}
				DestroyNow(o);
			}
		}

		internal static void DontDestroyOnLoad(Object target) {
			Component c = target as Component;
			GameObject go = target as GameObject ?? (c != null ? c.m_GameObject : null);
			// For a child object this marks its root, so the whole hierarchy survives scene loads.
			// Unity accepts only root objects and warns for a child.
			if (go != null) go.Root.m_DontDestroy = true;
		}

		// Coroutines

		enum Phase { Fixed, Update, EndOfFrame }

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			if (routine == null) throw new NullReferenceException("routine is null");
			if (owner.m_GameObject == null || !owner.m_GameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine };
			co.m_Stack.Push(routine);
			lock (Sync) coroutines.Add(co);
			lock (co) Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine, Coroutine handle) {
			lock (Sync) {
				foreach (Coroutine co in coroutines)
					if (co.m_Owner == (object)owner && ((routine == null && handle == null) || co == (object)handle || co.m_Routine == routine)) co.m_Done = true;
				coroutines.RemoveAll(co => co.m_Done);
			}
		}

		static void Step(Coroutine co) {
			while (!co.m_Done) {
				if (co.m_Stack.Count == 0) { co.m_Done = true; return; }
				IEnumerator top = co.m_Stack.Peek();
				bool more;
				try {
					more = top.MoveNext();
				} catch (Exception e) {
					Debug.LogException(e);
					co.m_Done = true;
					return;
				}
				if (!more) { co.m_Stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { co.m_Stack.Push((IEnumerator)y); continue; }
				co.m_Wait = y;
				co.m_WaitFrame = Time.frameCount;
				WaitForSeconds w = y as WaitForSeconds;
				if (w != null) co.m_WaitUntil = Time.time + w.m_Seconds;
				return;
			}
		}

		static bool Ready(Coroutine co, Phase p) {
			object w = co.m_Wait;
			if (w is WaitForEndOfFrame) return p == Phase.EndOfFrame;
			if (p == Phase.Fixed) return w is WaitForFixedUpdate && Time.frameCount > co.m_WaitFrame;
			if (p != Phase.Update || w is WaitForFixedUpdate || Time.frameCount <= co.m_WaitFrame) return false;
			if (w is WaitForSeconds) return Time.time >= co.m_WaitUntil;
			if (w is Coroutine) return ((Coroutine)w).m_Done;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			return true;
		}

		static void RunCoroutines(Phase p) {
			Coroutine[] list;
			lock (Sync) list = coroutines.ToArray();
			foreach (Coroutine co in list) {
				MonoBehaviour owner = co.m_Owner;
				if (owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy) co.m_Done = true;
				if (co.m_Done || !Ready(co, p) || !System.Threading.Monitor.TryEnter(co)) continue;
				try { Step(co); } finally { System.Threading.Monitor.Exit(co); }
			}
			lock (Sync) coroutines.RemoveAll(co => co.m_Done);
		}

		// Frame

		static MonoBehaviour[] Running() {
			lock (Sync) return behaviours.ToArray();
		}

		static void CallAll(Func<Callbacks, MethodInfo> pick) {
			foreach (MonoBehaviour mb in Running()) {
				if (!mb.m_Started || !mb.m_OnEnabled || mb.m_Destroyed) continue;
				MethodInfo m = pick(CallbacksOf(mb.GetType()));
				if (m != null) Call(m, mb);
			}
		}

		// Calls Start on the enabled behaviours that have not started yet.
		internal static void StartPending() {
			foreach (MonoBehaviour mb in Running()) {
				if (mb.m_Started || !mb.m_OnEnabled || mb.m_Destroyed) continue;
				mb.m_Started = true;
				IEnumerator routine = Call(CallbacksOf(mb.GetType()).Start, mb) as IEnumerator;
				if (routine != null && mb.m_OnEnabled) StartCoroutine(mb, routine);
			}
		}

		internal static void Frame() {
			Time.Advance();
			StartPending();
			// FixedUpdate runs exactly once a frame here, whereas Unity runs it zero or more times
			// per frame to keep a fixed timestep.
			CallAll(c => c.FixedUpdate);
			RunCoroutines(Phase.Fixed);
			CallAll(c => c.Update);
			RunCoroutines(Phase.Update);
			CallAll(c => c.LateUpdate);
			GUI.BeginFrame();
			// OnGUI runs once a frame here, whereas Unity calls it several times per frame, once
			// per GUI event such as layout and repaint.
			CallAll(c => c.OnGUI);
			GUI.EndFrame();
			RunCoroutines(Phase.EndOfFrame);
			ProcessDestroys();
			SceneManagement.SceneManager.Process();
		}

		internal static void SendToAll(string callback, params object[] args) {
			foreach (MonoBehaviour mb in Running()) {
				if (mb.m_Destroyed) continue;
				MethodInfo m = (MethodInfo)typeof(Callbacks).GetField(callback).GetValue(CallbacksOf(mb.GetType()));
				Call(m, mb, args);
			}
		}

		internal static void DestroyScene(bool all) {
			foreach (GameObject root in Roots())
				if (all || !root.m_DontDestroy) DestroyNow(root);
		}

		internal static void Reset() {
			DestroyScene(true);
			lock (Sync) {
				objects.Clear();
				behaviours.Clear();
				coroutines.Clear();
				destroyQueue.Clear();
				delayedDestroys.Clear();
			}
			ArrayLength = 4;
		}
	}
}
