// Engine stand-in: UnityEngine.UI.BaseMeshEffect and the Shadow/Outline effects.
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public abstract class BaseMeshEffect : UIBehaviour {
		public abstract void ModifyMesh(VertexHelper vh);
	}

	public class Shadow : BaseMeshEffect {
		public override void ModifyMesh(VertexHelper vh) { }
	}

	public class Outline : Shadow { }
}
