/*
 * Shows a label and value pair. Whenever Show receives a value that differs from the previous one,
 * a red background flashes and fades to transparent over one second. The first call only records
 * the value, with no flash.
 */
using UnityEngine;
using UnityEngine.UI;

public class TValue_Image : MonoBehaviour {
	private Text Label_Text = null;
	private Text Value_Text = null;
	private Image Background_Image =null;
	private string FOld_Value = null;
	private float FRed_Fader_Time =0;

	void Awake () {
		Label_Text = THelper.GetChild_Component<Text>(gameObject, "Label_Text", true);
		Value_Text = THelper.GetChild_Component<Text>(gameObject, "Value_Text", true);
		Background_Image = THelper.GetChild_Component<Image>(gameObject, "Background_Image", true);
	}

	void Start () {
	}

	void Update () {
		if (FRed_Fader_Time > 0) {
			FRed_Fader_Time -= Time.deltaTime;
			if (FRed_Fader_Time < 0) {
				FRed_Fader_Time = 0;
			}
			// At 0.25 seconds left the lerp factor is 0.75, giving colour (0.25, 0, 0, 0.25). At
			// zero the background is deactivated and Update stops changing it.
			Background_Image.color = Color.Lerp (new Color(1,0,0,1), new Color (0, 0, 0, 0), 1.0f - FRed_Fader_Time / 1.0f);
			if (FRed_Fader_Time == 0) {
				Background_Image.gameObject.SetActive (false);
			}
		}
	}

	public void Show(string _name, string _value) {
		Label_Text.text = _name;
		Value_Text.text = _value;

		if (FOld_Value == null) {
			FOld_Value = _value;
			Background_Image.gameObject.SetActive (false);
		} else if (FOld_Value != _value) {
			FRed_Fader_Time = 1.0f;
			FOld_Value = _value;
			Background_Image.color = Color.red;
			Background_Image.gameObject.SetActive (true);
		}

		gameObject.SetActive(true);
	}

	public void Hiden() {
		gameObject.SetActive(false);
	}
}
