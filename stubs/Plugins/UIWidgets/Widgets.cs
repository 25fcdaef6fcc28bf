// Stand-in for the UIWidgets components the game touches: ImageAdvanced (an Image) and the Draggable/DraggableHandle switches.
using UnityEngine;
using UnityEngine.UI;

namespace UIWidgets
{
	public class ImageAdvanced : Image
	{
	}

	public class Draggable : MonoBehaviour
	{
	}

	public class DraggableHandle : MonoBehaviour
	{
	}
}
