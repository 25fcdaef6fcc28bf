// Stand-in for the UIWidgets samples' ListViewImagesComponent and ListViewImagesItem: keeps the item it is given; no image download.
using UnityEngine;
using UnityEngine.UI;

namespace UIWidgetsSamples
{
	public class ListViewImagesItem
	{
		public string Url;
		public float Height;
	}

	public class ListViewImagesComponent : MonoBehaviour
	{
		public Image Image;
		public bool isCycleImage;

		public ListViewImagesItem Item { get; private set; }

		public string Url { get { return Item != null ? Item.Url : null; } }

		public void SetData(ListViewImagesItem item)
		{
			Item = item;
		}
	}
}
