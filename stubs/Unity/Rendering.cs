// Engine stand-in: the rendering components the game touches (Camera, Canvas, CanvasGroup, SpriteRenderer, TextMesh); nothing is drawn.
namespace UnityEngine {
	public sealed class Camera : Behaviour { }

	public sealed class Canvas : Behaviour {
		public Camera worldCamera { get; set; }
		public int sortingOrder { get; set; }
	}

	public sealed class CanvasGroup : Behaviour {
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}

	public sealed class SpriteRenderer : Behaviour {
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public sealed class TextMesh : Component {
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}
}
