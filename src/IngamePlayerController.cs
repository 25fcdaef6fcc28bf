using UnityEngine;

public class IngamePlayerController : MonoBehaviour {
}
