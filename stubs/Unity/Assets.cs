// Engine stand-in: the asset types the game loads (Sprite, AudioClip).
namespace UnityEngine {
	public sealed class Sprite : Object { }

	public sealed class AudioClip : Object { }
}
