using UnityEngine;

public class TextScroll : MonoBehaviour {
	private RectTransform myRect;
	private RectTransform parentRect;

	public GameObject parent;
	public float speed = 100f;


	void Start () {
		myRect = GetComponent<RectTransform> ();
		parentRect = parent.GetComponent<RectTransform>();
	}
	// Update is called once per frame
	void Update () {
		// Tạo text luôn di chuyển sang trái, đến bên phải màn hình thì xuất hiện tiếp
		Vector3 pos = transform.localPosition;


		pos.x -= speed * Time.deltaTime;
		// Wrap once fully past the parent's left edge. E.g. parent x -200, width 400, own x 0,
		// width 150: below -350 it jumps to 200.
		if (pos.x + myRect.rect.x + myRect.rect.width < parentRect.rect.x) {
			pos.x = parentRect.rect.x + parentRect.rect.width - myRect.rect.x;
		}
		transform.localPosition = pos;
	}
}
