/*
 * Keeps a static handle to this panel, then in Start either hides it when THelper.Remove_AD_Flag
 * is set or pins it as a strip across the top of its parent, THelper.AD_Height tall.
 */
using UnityEngine;

public class TAD_Plane : MonoBehaviour
{

    private static TAD_Plane FInstance;
    public static TAD_Plane Instance
    {
        get
        {
            return TAD_Plane.FInstance;
        }
    }

    void Awake()
    {
        // Each instance that wakes up replaces the static handle, so the last one to run Awake
        // wins.
        FInstance = this;
    }

    void Start()
    {
        if (THelper.Remove_AD_Flag == true)
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            RectTransform rectTransform = this.gameObject.GetComponent<RectTransform>();
            rectTransform.anchorMax = new Vector2(1, 1);
            rectTransform.anchorMin = new Vector2(0, 1);
            rectTransform.offsetMax = new Vector2(0, 0);
            // Both anchors sit on the top edge, so a bottom offset of -AD_Height gives the strip
            // its height; for example, 50 makes a strip 50 units tall.
            rectTransform.offsetMin = new Vector2(0, -THelper.AD_Height);
        }
    }

    void Update()
    {
    }

    public void Hiden()
    {
        this.gameObject.SetActive(false);
    }
}
