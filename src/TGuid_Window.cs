/*
 * Keeps one popup window reachable through a static instance: Awake stores it, Start hides it, and
 * Show reactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TGuid_Window : MonoBehaviour
{
    static private TGuid_Window FInstance = null;

    public TGuid_Window()
    {
    }

    static public TGuid_Window Instance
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
    }
    void Start()
    {
        Hiden();
    }
    // Update is called once per frame
    void Update()
    {
    }

    public void Show()
    {
        gameObject.SetActive(true);
        // Each Show puts the window back at the anchored origin with scale one, undoing any
        // earlier move or scaling.
        gameObject.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        gameObject.transform.localScale = Vector3.one;
    }

    public void Hiden()
    {
        gameObject.SetActive(false);
    }
}
