/*
 * Runs a help screen opened with Show, which stretches it over its parent, draws it above its
 * siblings, calls FaderIn and shows the tips list. The cancel button wired in Awake closes it. It
 * shows the control and status planes again and calls FaderOut before hiding.
 */
using UnityEngine;
using UnityEngine.UI;

// ヘルプ画面

public class TTips_Plane : MonoBehaviour
{
    private static TTips_Plane FInstance;

    private Button Cancel_Button;

    // Singleton
    public static TTips_Plane Instance
    {
        get
        {
            return FInstance;
        }
    }

    // Use this for initialization
    void Awake () 
    {
        FInstance = this;

        Cancel_Button = THelper.GetChild_Component<Button> (gameObject, "Cancel_Button");
        // The listener is added only in Awake, so it is registered once for the life of this
        // object.
        Cancel_Button.onClick.AddListener(() => 
            {

                TControl_Plane.Instance.Show ();
                TStatus_Plane.Instance.Show ();
                TMap_Contect.Instance.FaderOut();
                Hiden();
            }
        );
    }

    public void Show()
    {            
        RectTransform _rect = GetComponent<RectTransform>();

        _rect.anchoredPosition = Vector2.zero;
        _rect.anchorMax = new Vector3 (1f, 1f);
        _rect.anchorMin = new Vector3 (0f, 0f);
        _rect.offsetMax = new Vector2 (0f, 0f);
        _rect.offsetMin = new Vector2 (0f, 0f);
        gameObject.SetActive (true);

        _rect.SetAsLastSibling ();

        TMap_Contect.Instance.FaderIn();

        TTips_Items_Image.Instance.Show ();

    }
    public void Hiden()
    {
        gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start () 
    {        
    }

    // Update is called once per frame
    void Update () 
    {        
    }
}
