/*
 * Spins a gray gradient across twelve child images as a loading indicator; Show and Hiden only
 * toggle the GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class TBusy_Image : MonoBehaviour {
	Image[] Loading_Image_ary = new Image[12];

	void Awake () {
		for(int i=0 ; i<12 ; i++) {
			Loading_Image_ary[i] = THelper.GetChild_Component<Image>( this.gameObject, string.Format("Loading_Image{0}", i) );
		}
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// _t rises by one every 1/12 s, so the brightest image, index (_t+11)%12, circles all
		// twelve once per second.
		int _t = (int)(Time.time * 12);
		for(int i=0 ; i<12 ; i++) {
			Loading_Image_ary[(_t+i) % 12].color = Color.Lerp(Color.black, Color.white, i / 12f);
		}
	}

	public void Show() {
		this.gameObject.SetActive(true);
	}
	public void Hiden() {
		this.gameObject.SetActive(false);
	}
}
