// Engine stand-in: UnityEngine.SceneManagement (SceneManager and Scene); scenes come from the player's scene table.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager {
		sealed class LoadRequest {
			public int index;
			public AsyncOperation op;
			public int frame;
		}

		static readonly List<LoadRequest> requests = new List<LoadRequest>();
		static int active = -1;

		public static Scene GetActiveScene() {
			return new Scene { name = active < 0 ? "" : Player.Scenes[active].Name, buildIndex = active };
		}
		public static int sceneCountInBuildSettings { get { return Player.Scenes.Count; } }

		public static void LoadScene(string sceneName) { Request(Find(sceneName), sceneName, false); }
		public static void LoadScene(int sceneBuildIndex) { Request(sceneBuildIndex, "#" + sceneBuildIndex, false); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return Request(Find(sceneName), sceneName, true); }
		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Request(sceneBuildIndex, "#" + sceneBuildIndex, true); }

		static int Find(string name) { return Player.Scenes.FindIndex(s => s.Name == name); }

		static AsyncOperation Request(int index, string what, bool async) {
			if (!Player.OnEngineThread)
				throw new UnityException((async ? "LoadSceneAsyncNameIndexInternal" : "LoadSceneNameIndexInternal") + " can only be called from the main thread.");
			if (index < 0 || index >= Player.Scenes.Count) {
				Debug.LogError("Scene '" + what + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return null;
			}
			LoadRequest r = new LoadRequest { index = index, op = async ? new AsyncOperation() : null, frame = Time.frameCount };
			lock (requests) requests.Add(r);
			return r.op;
		}

		internal static void Process() {
			LoadRequest r;
			lock (requests) {
				if (requests.Count == 0) return;
				r = requests[0];
				if (r.op != null) {
					if (Time.frameCount < r.frame + 2) return;
					r.op.m_Progress = 0.9f;
					if (!r.op.allowSceneActivation) return;
				}
				requests.RemoveAt(0);
			}
			Load(r.index);
			if (r.op != null) r.op.m_Done = true;
		}

		internal static void Load(int index) {
			Engine.DestroyScene(false);
			active = index;
			Player.BuildScene(Player.Scenes[index]);
		}

		internal static void Reset() {
			lock (requests) requests.Clear();
			active = -1;
		}
	}
}
