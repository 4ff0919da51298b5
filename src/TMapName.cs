/*
 * Shows a map name as a timed banner. One scene instance registers itself as the static instance
 * in Awake, caches its child text and image, and clears the instance on destroy. Show sets the
 * text, fits the backing image to it, then restarts a coroutine that fades in over half a second,
 * holds for three seconds, fades out and deactivates the object through Hiden.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TMapName : MonoBehaviour
{
    private static TMapName FInstance = null;
    private Text MapName_Text = null;
    private Image MapName_Image = null;
    public TMapName()
    {
    }

    public static TMapName Instance
    {
        get
        {
            return FInstance;
        }
    }

    // Use this for initialization
    void Awake()
    {
        FInstance = this;

        MapName_Text = THelper.GetChild_Component<Text>(gameObject, "MapName_Text", true);
        MapName_Image = THelper.GetChild_Component<Image>(gameObject, "MapName_Image", true);
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Hiden()
    {
        StopAllCoroutines();
        gameObject.SetActive(false);
    }

    public void Show(string _name)
    {
        MapName_Text.text = _name;
        float _w = MapName_Text.preferredWidth;
        float _h = MapName_Text.preferredHeight;
        // Pads the image 32 units beyond the text's preferred size, so text preferring 200x40
        // gives a 232x72 image.
        MapName_Image.rectTransform.sizeDelta = new Vector2(_w, _h) + new Vector2(32, 32);
        gameObject.SetActive(true);
        // Stopping first makes a repeated Show restart the fade from zero alpha rather than run
        // two coroutines that both set the colors.
        StopAllCoroutines();
        StartCoroutine(OnCoroutine_Show());
    }

    public IEnumerator OnCoroutine_Show()
    {
        {
            float _t0 = Time.realtimeSinceStartup;
            float _time = 0.5f;

            while (true)
            {
                float _t = Time.realtimeSinceStartup - _t0;
                if (_t >= _time)
                {
                    // Clamping to exactly 0.5, the same value as _time, makes the equality test
                    // below succeed, so the last frame reaches full alpha before the loop ends.
                    _t = 0.5f;
                }

                MapName_Text.color = new Color(MapName_Text.color.r, MapName_Text.color.g, MapName_Text.color.b, Mathf.Lerp(0, 1, _t / _time));
                // The image fades only to half opacity, while the text reaches full opacity.
                MapName_Image.color = new Color(MapName_Image.color.r, MapName_Image.color.g, MapName_Image.color.b, Mathf.Lerp(0, 0.5f, _t / _time));

                if (_t == _time)
                {
                    break;
                }
                yield return new WaitForEndOfFrame();
            }
        }

        // This hold uses scaled time, so Time.timeScale affects it, unlike the real-time fades.
        yield return new WaitForSeconds(3);

        {
            float _t0 = Time.realtimeSinceStartup;
            float _time = 0.5f;
            while (true)
            {
                float _t = Time.realtimeSinceStartup - _t0;
                if (_t >= _time)
                {
                    _t = 0.5f;
                }

                MapName_Text.color = new Color(MapName_Text.color.r, MapName_Text.color.g, MapName_Text.color.b, Mathf.Lerp(1, 0, _t / _time));
                MapName_Image.color = new Color(MapName_Image.color.r, MapName_Image.color.g, MapName_Image.color.b, Mathf.Lerp(0.5f, 0, _t / _time));
                if (_t == _time)
                {
                    break;
                }
                yield return new WaitForEndOfFrame();
            }

            Hiden();
        }
    }

    void OnDestroy()
    {
        FInstance = null;
    }
}
