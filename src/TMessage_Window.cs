/*
 * Provides a lazily created, single modal message box with optional confirm and cancel buttons.
 * The Instance getter loads the prefab from Resources, instantiates it under the object named
 * Canvas and keeps it in a static field. Awake also stores itself in that field, looks up the
 * child text and button components, wires the click handlers and hides the window. Callers use
 * Show to set the text, labels and callbacks and bring the window to the front. The button
 * handlers read the callbacks later, so each Show replaces the previous ones.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TMessage_Window : MonoBehaviour
{
    [HideInInspector]
    public Button OK_Button;
    private Text OK_Button_Text;
    [HideInInspector]
    public Button Cancel_Button; 
    private Text Cancel_Button_Text;
    [HideInInspector]
    private Text Message_Text; 

    /// <summary>
    /// Static reference shared by Instance, Awake and OnDestroy; null means no live window exists,
    /// and the next Instance access creates one.
    /// </summary>
    private static TMessage_Window FInstance;
    public static TMessage_Window Instance
    {
        get
        {
            if (TMessage_Window.FInstance == null)
            {
                //在原物件的底下產生加入
                GameObject Parent_gameObject = THelper.Get_GameObject("Canvas", true);
                TMessage_Window _resource = Resources.Load<TMessage_Window>("window/Message_Window");
                // Awake assigns FInstance as well when it runs, so both assignments refer to the
                // same window.
                TMessage_Window.FInstance = UnityEngine.Object.Instantiate(_resource);
                // SetParent keeps world position and scale by default, so localScale is reset to
                // one afterwards to undo any scaling inherited from the canvas.
                TMessage_Window.FInstance.gameObject.transform.SetParent(Parent_gameObject.transform);
                TMessage_Window.FInstance.gameObject.transform.localScale = Vector3.one;
                TMessage_Window.FInstance.name = "Message_Window";
            }
            return TMessage_Window.FInstance;
        }
    }
    private string FMessage;
    private string FOK_Label;
    private Action FOK_callback;

    private string FCancel_Label;
    private Action FCancel_callback;

    public AudioClip Show_AudioClip;

    void Awake()
    {
        // Lets a window placed directly in the scene register itself without going through
        // Instance.
        FInstance = this;

        this.Message_Text = THelper.GetChild_Component<Text>(this.gameObject, "Message_Text", true);        

        this.OK_Button = THelper.GetChild_Component<Button>(this.gameObject, "OK_Button", true);
        this.OK_Button_Text = THelper.GetChild_Component<Text>(this.gameObject, "OK_Button_Text", true);
        // OK only runs its callback and does not hide the window, so the window stays open unless
        // the callback calls Hiden.
        this.OK_Button.onClick.AddListener(delegate () {
            if (FOK_callback != null)
            {
                FOK_callback();
            }            
        });

        this.Cancel_Button = THelper.GetChild_Component<Button>(this.gameObject, "Cancel_Button", true);
        this.Cancel_Button_Text = THelper.GetChild_Component<Text>(this.gameObject, "Cancel_Button_Text", true);
        // Cancel runs its callback first and then hides the window, whether or not a callback was
        // given.
        this.Cancel_Button.onClick.AddListener(delegate () {
            if (FCancel_callback != null)
            {
                FCancel_callback();
            }
            this.Hiden();
        });        
        
        // Hidden right after setup, so the window appears only when Show is called.
        Hiden();        
    }

    private void OnDestroy()
    {        
        // Clearing the static reference makes the next Instance access build a new window instead
        // of returning the destroyed one.
        FInstance = null;
    }
    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
   
    /// <summary>
    /// 顯示
    /// </summary>
    /// <param name="_message">所要顯示的訊息</param>
    /// <param name="_ok_label">確認的標籤名稱</param>
    /// <param name="_ok_callback">指定"確認"按下去的話要執行的方法</param>
    /// <param name="_cancel_label">取消的標籤名稱</param>
    /// <param name="_cancel_callback">指定"取消"按下去的話要執行的方法</param>
    public void Show(string _message, string _ok_label,Action _ok_callback = null, string _cancel_label = "", Action _cancel_callback = null)
    {
        //設定顯示該視窗的大小
        var rect = this.gameObject.GetComponent<RectTransform>();
        // Stretch anchors with zero offsets make the window fill its parent.
        rect.anchorMax = new Vector2(1, 1);
        rect.anchorMin = new Vector2(0, 0);
        rect.offsetMax = new Vector2(0, 0);
        rect.offsetMin = new Vector2(0, 0);        

        this.FMessage = _message;
        this.FOK_Label = _ok_label;
        this.FOK_callback = _ok_callback;
        this.FCancel_Label = _cancel_label;
        this.FCancel_callback = _cancel_callback;

        this.Message_Text.text = FMessage;        
        this.OK_Button_Text.text = FOK_Label;
        this.Cancel_Button_Text.text = FCancel_Label;

        // A button is shown only when its label is non-empty. For example, Show(msg, "OK") leaves
        // the cancel label at its default empty string, so only OK is visible.
        this.OK_Button.gameObject.SetActive(!string.IsNullOrEmpty(this.OK_Button_Text.text));
        this.Cancel_Button.gameObject.SetActive(!string.IsNullOrEmpty(this.Cancel_Button_Text.text));

        this.gameObject.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

        THelper.PlaySound(this.Show_AudioClip);
        this.gameObject.SetActive(true);
        // As the last sibling, the window is drawn on top of the other children of its parent.
        this.transform.SetAsLastSibling();
    }
    /// <summary>
    /// 隱藏
    /// </summary>
    public void Hiden()
    {        
        this.gameObject.SetActive(false);
    }
}
