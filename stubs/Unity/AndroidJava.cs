// Engine stand-in: UnityEngine.AndroidJavaObject and AndroidJavaClass; there is no Java here, so every call throws.
using System;

namespace UnityEngine {
	public class AndroidJavaObject : IDisposable {
		public AndroidJavaObject(string className, params object[] args) { throw new NotSupportedException("AndroidJavaObject: no Java runtime (" + className + ")"); }
		internal AndroidJavaObject() { }

		public void Call(string methodName, params object[] args) { throw Unsupported(); }
		public T Call<T>(string methodName, params object[] args) { throw Unsupported(); }
		public T GetStatic<T>(string fieldName) { throw Unsupported(); }
		public T CallStatic<T>(string methodName, params object[] args) { throw Unsupported(); }
		/// <summary>
		/// Releases nothing; in Unity, Dispose frees the Java reference.
		/// </summary>
		public void Dispose() { }

		static Exception Unsupported() { return new NotSupportedException("AndroidJavaObject: no Java runtime"); }
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) { throw new NotSupportedException("AndroidJavaClass: no Java runtime (" + className + ")"); }
	}
}
