// Engine stand-in: UnityEngine.UI.ScrollRect; its public fields are filled with placeholders like the game's own.
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public class ScrollRect : UIBehaviour {
		public RectTransform content;
		public Scrollbar horizontalScrollbar;
		public Scrollbar verticalScrollbar;

		public Vector2 velocity { get; set; }
		/// <summary>
		/// Kept in the scrollbar here, 0 without one; Unity derives it from content and view
		/// bounds.
		/// </summary>
		public float horizontalNormalizedPosition {
			get { return horizontalScrollbar == null ? 0f : horizontalScrollbar.value; }
			set { if (horizontalScrollbar != null) horizontalScrollbar.value = value; }
		}
		public float verticalNormalizedPosition {
			get { return verticalScrollbar == null ? 0f : verticalScrollbar.value; }
			set { if (verticalScrollbar != null) verticalScrollbar.value = value; }
		}
		public Vector2 normalizedPosition {
			get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
			set { horizontalNormalizedPosition = value.x; verticalNormalizedPosition = value.y; }
		}
	}
}
