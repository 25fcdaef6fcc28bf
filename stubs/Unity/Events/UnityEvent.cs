// Engine stand-in: UnityEngine.Events (UnityAction delegates and UnityEvent with runtime listeners).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase {
		internal readonly List<Delegate> listeners = new List<Delegate>();

		internal int ListenerCount { get { lock (listeners) return listeners.Count; } }
		internal Delegate[] Snapshot() { lock (listeners) return listeners.ToArray(); }
		protected void Add(Delegate d) { if (d != null) lock (listeners) listeners.Add(d); }
		protected void Remove(Delegate d) { lock (listeners) listeners.Remove(d); }
		public void RemoveAllListeners() { lock (listeners) listeners.Clear(); }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase {
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }
		/// <summary>
		/// Calls only runtime listeners; Unity also calls persistent listeners set in the
		/// Inspector.
		/// </summary>
		public void Invoke() { foreach (Delegate d in Snapshot()) ((UnityAction)d)(); }
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase {
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }
		public void Invoke(T0 arg0) { foreach (Delegate d in Snapshot()) ((UnityAction<T0>)d)(arg0); }
	}
}
