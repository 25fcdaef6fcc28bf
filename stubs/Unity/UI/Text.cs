// Engine stand-in: UnityEngine.UI.Text.
namespace UnityEngine.UI {
	public class Text : MaskableGraphic {
		string m_Text = "";

		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public int fontSize { get; set; } = 14;
		public TextAnchor alignment { get; set; }
	}
}
