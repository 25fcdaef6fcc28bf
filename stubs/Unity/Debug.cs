// Engine stand-in: UnityEngine.Debug, writing to the player's log.
using System;

namespace UnityEngine {
	public static class Debug {
		public static void Log(object message) { Player.WriteLog(Format(message)); }
		/// <summary>
		/// The context object is ignored; Unity uses it to select the object in the editor.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Player.WriteLog("Warning: " + Format(message)); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Player.WriteLog("Error: " + Format(message)); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Player.WriteLog("Exception: " + exception); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }

		static string Format(object message) { return message == null ? "Null" : message.ToString(); }
	}
}
