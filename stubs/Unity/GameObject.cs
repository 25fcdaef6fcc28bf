// Engine stand-in: UnityEngine.GameObject (components, activation, tags, placeholder behaviour).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_Asset;
		internal bool m_Placeholder;
		internal bool m_FillFields;
		internal int m_FillDepth;
		internal bool m_DontDestroy;
		string m_Tag = "Untagged";
		readonly RectTransform m_Transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, null) { }
		internal GameObject(string name, Transform parent) {
			this.name = name;
			m_Transform = new RectTransform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (parent != null) m_Transform.Attach(parent);
			Engine.Register(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get { return m_Tag; } set { m_Tag = value ?? "Untagged"; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy {
			get {
				for (Transform t = m_Transform; t != null; t = t.m_Parent) {
					GameObject g = t.m_GameObject;
					if (!g.m_ActiveSelf || g.m_Destroyed || g.m_Asset) return false;
				}
				return true;
			}
		}

		public void SetActive(bool value) {
			if (m_ActiveSelf == value) return;
			List<GameObject> wasActive = Engine.ActiveSubtree(this);
			m_ActiveSelf = value;
			Engine.ActivationChanged(this, wasActive);
		}

		internal GameObject Root { get { return m_Transform.root.m_GameObject; } }
		internal bool IsLive {
			get {
				if (m_Destroyed) return false;
				for (Transform t = m_Transform; t != null; t = t.m_Parent) if (t.m_GameObject.m_Asset) return false;
				return true;
			}
		}
		internal bool IsPlaceholder { get { return m_Placeholder && !m_Destroyed; } }

		internal List<Component> ComponentsSnapshot() {
			lock (Engine.Sync) return new List<Component>(m_Components);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) {
			Component c = Find(type);
			// A placeholder object adds a missing component here; Unity's GetComponent never adds
			// one and returns null.
			if (c == null && IsPlaceholder && Engine.CanAdd(type)) c = AddComponent(type);
			return c;
		}
		internal Component Find(Type type) {
			lock (Engine.Sync) {
				foreach (Component c in m_Components)
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}
		public T[] GetComponents<T>() { return Collect<T>(false, true); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) {
			T[] all = Collect<T>(true, includeInactive);
			if (all.Length > 0) return all[0];
			return GetComponent<T>();
		}
		public T[] GetComponentsInChildren<T>() { return Collect<T>(true, false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Collect<T>(true, includeInactive); }
		/// <summary>
		/// Inactive objects are searched too; Unity's form without includeInactive skips components
		/// on inactive GameObjects.
		/// </summary>
		public T GetComponentInParent<T>() {
			for (Transform t = m_Transform; t != null; t = t.m_Parent) {
				Component c = t.m_GameObject.Find(typeof(T));
				if (c != null) return (T)(object)c;
			}
			return default(T);
		}

		T[] Collect<T>(bool children, bool includeInactive) {
			List<T> result = new List<T>();
			List<GameObject> objects = children ? Engine.Subtree(this) : new List<GameObject> { this };
			foreach (GameObject g in objects) {
				if (children && !includeInactive && !g.activeInHierarchy && g.IsLive) continue;
				foreach (Component c in g.ComponentsSnapshot())
					if (c is T && !c.m_Destroyed) result.Add((T)(object)c);
			}
			return result.ToArray();
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		/// <summary>
		/// An undefined tag gives an empty array here; Unity throws an exception for a tag not
		/// defined in the tag manager.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			List<GameObject> result = new List<GameObject>();
			foreach (GameObject g in Engine.LiveObjects())
				if (g.m_Tag == tag && g.activeInHierarchy) result.Add(g);
			return result.ToArray();
		}
	}
}
