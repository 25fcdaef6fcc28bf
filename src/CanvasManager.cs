/*
 * Exposes one Inspector-assigned Dialog object and has no behavior of its own.
 */
using UnityEngine;

public class CanvasManager : MonoBehaviour {

	[SerializeField]
	public GameObject Dialog;
}
