/*
 * Lets the player drag an item by showing a floating copy of its sprite. It tells the game
 * controller which of eight named target images the copy is over and where it is let go. Pointer
 * down builds the copy, and each drag event moves it by the pointer's change in world position.
 * While the left button is held, Update hit-tests the copy's position every frame. Release
 * destroys the copy and drops the item on the current target, if there is one.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class DragDrop : MonoBehaviour {

	// Drag On & Drop Check
	public GameController GC_Controller;
	/// <summary>
	/// World position of the pointer at the previous drag event; each OnDrag moves the icon by the
	/// difference from it.
	/// </summary>
	private Vector2 prevDragPos;
	private	GameObject icon;
	public GameObject GO_ItemBackground;
	/// <summary>
	/// Icon position last set by OnDrag; Update hit-tests at this point.
	/// </summary>
	private	Vector3 resPos;

	private RaycastHit2D[] R_Hit;
	private bool bDrag;
	/// <summary>
	/// Name of the target collider under the icon, or empty when none; Update keeps it in step with
	/// the DragOn and DragOff calls.
	/// </summary>
	private string sDragOnName = string.Empty;

	void OnDestroy() {
		GC_Controller = null;
		GO_ItemBackground = null;
	}

	public void OnPointerDown() {
		// Icon Create
		icon = new GameObject("Icon");

		Image img = icon.AddComponent<Image>();
		img.sprite = GetComponent<Image>().sprite;
		img.raycastTarget = false;

		RectTransform trans = icon.GetComponent<RectTransform>();
		trans.sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, GetComponent<RectTransform>().sizeDelta.y);

		icon.transform.SetParent(GO_ItemBackground.transform, false);
		// Starts at 1.8 times its size and the tween below shrinks it to normal over 0.2 s;
		// SetUpdate(true) runs the tween on unscaled time, so it still plays while the time scale
		// is zero.
		icon.transform.localScale = new Vector3(1.8f, 1.8f, 1f);
        icon.transform.localPosition = transform.localPosition;
        icon.transform.SetAsLastSibling();

        icon.transform.DOScale(1.0f, 0.2f).SetEase(Ease.InBack).SetUpdate(true).SetAutoKill(true);
	}

	public void OnPointerUp() {
		if (icon != null)
			Destroy(icon);

		bDrag = false;

		// A drop is reported only if a target was recorded during the drag; the name is then
		// cleared for the next drag.
		if (!sDragOnName.Equals(string.Empty)) {
			GC_Controller.DropItem(sDragOnName);
		}

		sDragOnName = string.Empty;
	}

	public void OnDragBegin(BaseEventData data) {
		bDrag = true;
		prevDragPos = getScreenPosition();
	}

	public void OnDrag(BaseEventData data) {
		Vector3 	vMouse = getScreenPosition();
		// Moving by the change rather than snapping keeps the grab offset: if the pointer goes
		// from (1,2) to (1.5,2), the icon moves 0.5 right wherever it was grabbed.
		float		fVariationX = vMouse.x - prevDragPos.x;
		float		fVariationY = vMouse.y - prevDragPos.y;

		resPos = icon.transform.position;
		resPos.x += fVariationX;
		resPos.y += fVariationY;
		
		icon.transform.position = resPos;
		prevDragPos = vMouse;
	}
	
	static Vector3 getScreenPosition() {
		Vector3 vMouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		vMouse.z = 0;
		return vMouse;
	}

 	void Update() {
		if (bDrag && Input.GetMouseButton(0)) {

			// A zero direction makes this a point test at resPos; only the first hit is checked.
			R_Hit = Physics2D.RaycastAll(resPos, Vector2.zero);

			if (R_Hit.Length > 0) {
				if (R_Hit[0].collider.name == "Image_Haha" || R_Hit[0].collider.name == "Image_Mimi" || R_Hit[0].collider.name == "Image_Kaka" || R_Hit[0].collider.name == "Image_Huhu" ||
					R_Hit[0].collider.name == "Image_Nana" || R_Hit[0].collider.name == "Image_Bibi" || R_Hit[0].collider.name == "Image_Baba" || R_Hit[0].collider.name == "Image_Kiki") {

					if (sDragOnName.Equals(string.Empty)) {
						sDragOnName = R_Hit[0].collider.name;
						GC_Controller.DragOn(gameObject.name, sDragOnName);

					} else {
						// Moving straight from one target to another closes the old one with
						// DragOff before opening the new one with DragOn.
						if (!sDragOnName.Equals(R_Hit[0].collider.name)) {
							GC_Controller.DragOff(sDragOnName);
							sDragOnName = R_Hit[0].collider.name;
							GC_Controller.DragOn(gameObject.name, sDragOnName);
						}
					}
				} else {
					if (!sDragOnName.Equals(string.Empty)) {
						GC_Controller.DragOff(sDragOnName);
						sDragOnName = string.Empty;
					}
				}

			} else {
				if (!sDragOnName.Equals(string.Empty)) {
					GC_Controller.DragOff(sDragOnName);
					sDragOnName = string.Empty;
				}
			}

		} else {
			// Letting go of the button ends the drag through OnPointerUp, so the icon is removed
			// and any drop is reported.
			if (bDrag && !Input.GetMouseButton(0)) {
				OnPointerUp();
			}
		}
	}
}
