/*
 * A panel that Show brings to the front and that hides itself on a primary mouse press or a Space
 * key release.
 */
using UnityEngine;
using UnityEngine.UI;

public class TWait_Image : MonoBehaviour {
	void Start () {
	}

	void Update () {
		if (Input.GetMouseButtonDown (0) || Input.GetKeyUp (KeyCode.Space)) {
			Hiden ();
		}
	}

	public void Show() {
		gameObject.SetActive(true);
		gameObject.transform.SetAsLastSibling();
	}

	public void Hiden() {
		gameObject.SetActive(false);
	}
}
