// Engine stand-in: UnityEngine.UI.Selectable, the base of the interactive controls.
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public class Selectable : UIBehaviour {
		public bool interactable { get; set; } = true;

		public virtual void Select() { EventSystem.current.SetSelectedGameObject(gameObject); }
	}
}
