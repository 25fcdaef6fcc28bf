// Engine stand-in: UnityEngine.AsyncOperation (scene loads and asset unloads).
namespace UnityEngine {
	public class AsyncOperation : YieldInstruction {
		internal volatile bool m_Done;
		internal float m_Progress;

		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Done ? 1f : m_Progress; } }
		public bool allowSceneActivation { get; set; } = true;
	}
}
