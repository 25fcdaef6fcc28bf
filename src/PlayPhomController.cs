using UnityEngine;

public class PlayPhomController : MonoBehaviour {
	public static bool isHaBai = false;
	public static bool isGuiBai = false;
}
