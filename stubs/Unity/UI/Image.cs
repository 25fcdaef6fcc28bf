// Engine stand-in: UnityEngine.UI.Image.
namespace UnityEngine.UI {
	public class Image : MaskableGraphic {
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

		public Sprite sprite { get; set; }
		public float fillAmount { get { return m_Fill; } set { m_Fill = Mathf.Clamp01(value); } }
		float m_Fill = 1f;
		public Type type { get; set; }
		public FillMethod fillMethod { get; set; }
	}
}
