using UnityEngine;
using UnityEngine.UI;

public class TDisplay_Contect : MonoBehaviour {
	void Awake () {
	}

	// Use this for initialization
	void Start () {
		RectTransform _RectTransform = this.gameObject.GetComponent<RectTransform>();
		_RectTransform.anchorMax = new Vector2(1,1);
		_RectTransform.anchorMin = new Vector2(0, 0);
		// The top edge sits THelper.AD_Height below the parent's top, leaving that strip free.
		// AD_Height is read only once, here in Start.
		_RectTransform.offsetMax = new Vector2(0, -THelper.AD_Height);
		_RectTransform.offsetMin = new Vector2(0, 0);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
