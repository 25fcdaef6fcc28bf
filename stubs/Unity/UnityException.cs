// Engine stand-in: UnityEngine.UnityException, thrown where the engine refuses a call (e.g. a scene load off the main thread).
using System;

namespace UnityEngine {
	public class UnityException : Exception {
		public UnityException(string message) : base(message) { }
	}
}
