// Engine stand-in: UnityEngine.EventSystems (UIBehaviour and the EventSystem holding the selected object).
namespace UnityEngine.EventSystems {
	public class UIBehaviour : MonoBehaviour {
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public class EventSystem : UIBehaviour {
		static EventSystem s_Current = new EventSystem();

		public static EventSystem current { get { return s_Current; } set { s_Current = value ?? new EventSystem(); } }
		public GameObject currentSelectedGameObject { get; private set; }
		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
		/// <summary>
		/// Always false; Unity reports whether a pointer is over UI.
		/// </summary>
		public bool IsPointerOverGameObject() { return false; }
	}
}
