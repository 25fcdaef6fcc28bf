// Engine stand-in: UnityEngine.Animator; records the calls made to it (nothing animates).
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class Animator : Behaviour {
		/// <summary>
		/// This stub alone keeps a call log; Unity's Animator doesn't.
		/// </summary>
		public readonly List<string> calls = new List<string>();
		public string lastState { get; private set; }
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public void Play(string stateName) { lastState = stateName; Record("Play " + stateName); }
		public void SetBool(string name, bool value) { parameters[name] = value; Record("SetBool " + name + " " + value); }
		public void SetTrigger(string name) { parameters[name] = true; Record("SetTrigger " + name); }
		public void SetInteger(string name, int value) { parameters[name] = value; Record("SetInteger " + name + " " + value); }
		public void SetFloat(string name, float value) { parameters[name] = value; Record("SetFloat " + name + " " + value); }

		void Record(string call) { lock (calls) calls.Add(call); }
	}
}
