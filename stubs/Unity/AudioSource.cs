// Engine stand-in: UnityEngine.AudioSource; silent (the clips played at a point are recorded by name).
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class AudioSource : Behaviour {
		public static readonly List<string> clipsPlayedAtPoint = new List<string>();
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying stays true until Stop; Unity clears it when an unlooped clip ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) {
			lock (clipsPlayedAtPoint) {
				clipsPlayedAtPoint.Add(clip == null ? null : clip.name);
				if (clipsPlayedAtPoint.Count > 100) clipsPlayedAtPoint.RemoveAt(0);
			}
		}
	}
}
