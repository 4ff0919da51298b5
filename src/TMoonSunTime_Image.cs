/*
 * Drags a UI image with the mouse. Grabbing it raises it above its siblings, turns on its shadow
 * and plays a sound. Releasing it lowers it, hides the shadow, reports it to the window singleton
 * and plays another sound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TMoonSunTime_Image : MonoBehaviour , IBeginDragHandler,IDragHandler,IEndDragHandler {

	private Image  FSelf_Image;
	private Shadow FSelf_Shadow;

	public AudioClip Get_AudioClip;
	public AudioClip Put_AudioClip;

	//==============================
	void Awake() {
		FSelf_Image = GetComponent<Image>();
		FSelf_Shadow = GetComponent<Shadow>();
	}

	// Use this for initialization
	void Start () {
		FSelf_Shadow.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private Vector3 FOffset_pos;
	public void OnBeginDrag(PointerEventData eventData) {
		// Storing the cursor's offset from the pivot keeps the grabbed point under the cursor, so
		// the image does not jump.
		FOffset_pos = Input.mousePosition - transform.position;
		FSelf_Image.rectTransform.SetAsLastSibling();
		FSelf_Shadow.enabled = true;
		THelper.PlaySound(Get_AudioClip);
	}
	
	public void OnDrag(PointerEventData eventData) {
		transform.position = Input.mousePosition - FOffset_pos;
	}

	public void OnEndDrag(PointerEventData eventData) {
		FSelf_Shadow.enabled = false;
		// Becoming the first sibling draws the image behind its siblings.
		FSelf_Image.rectTransform.SetAsFirstSibling();
		TMoonSunTime_Window.Instance.OnPlaceStone(this);
		THelper.PlaySound(Put_AudioClip);
	}

	void OnEnabled() {
		FSelf_Shadow.enabled = false;
	}
}
