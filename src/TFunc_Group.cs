/*
 * Bottom tab bar: each of its eight buttons sets Page_Id to its page, and the Page_Id setter
 * raises FUpdate_Flag, which Update clears on the next frame without further work. Interactable
 * toggles Mask_Image, showing the mask while the bar is disabled. The static Instance is set in
 * Awake and cleared in OnDestroy, so it is null before Awake runs and after the bar is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class TFunc_Group : MonoBehaviour {

    // Singleton  
    private static TFunc_Group FInstance; public static TFunc_Group Instance { get { return FInstance; } }
    private Button Map_Button;
    private Button Martial_Button;
    private Button Arena_Button;
    private Button Servant_Button;
    private Button Chats_Button;
    private Button Practice_Button;
    private Button Tips_Button;
    private Button Options_Button;
    private Image Mask_Image;
    private bool FUpdate_Flag;
    private bool FInteractable;
    /// <summary>
    /// None is 0, so the pages run from 1 (Map_Page) to 8 (Options_Page).
    /// </summary>
    public enum TPage_Ids : int { None = 0, Map_Page, Martial_Page, Arena_Page, Servant_Page, Chats_Page, Practice_Page, Tips_Page, Options_Page }
	/// <summary>
	/// Starts on Map_Page; assigning the page that is already current still raises FUpdate_Flag.
	/// </summary>
	private TPage_Ids FPage_Id = TPage_Ids.Map_Page; public TPage_Ids Page_Id { get { return FPage_Id; } set { FPage_Id = value; FUpdate_Flag = true; } }

    //  OnDestoy  
    void OnDestroy()
    {
        FInstance = null;
    }

    //  Awake  
    void Awake()
    {
        FInstance = this;

        //Map_Button
        Map_Button = THelper.GetChild_Component<Button>(gameObject, "Map_Button");
        Map_Button.onClick.AddListener(() => { 
            Page_Id = TPage_Ids.Map_Page;
        });

        //Martial_Button
        Martial_Button = THelper.GetChild_Component<Button>(gameObject, "Martial_Button");
        Martial_Button.onClick.AddListener(() => { 
            Page_Id = TPage_Ids.Martial_Page;
        });

        //Arena_Button
        Arena_Button = THelper.GetChild_Component<Button>(gameObject, "Arena_Button");
        Arena_Button.onClick.AddListener(() => { 
            Page_Id = TPage_Ids.Arena_Page;
        });

        //Servant_Button
        Servant_Button = THelper.GetChild_Component<Button>(gameObject, "Servant_Button");
        Servant_Button.onClick.AddListener(() => { 
            Page_Id = TPage_Ids.Servant_Page;
        });

        //Chats_Button
        Chats_Button = THelper.GetChild_Component<Button>(gameObject, "Chats_Button");
        Chats_Button.onClick.AddListener(() => { 
            Page_Id = TPage_Ids.Chats_Page;
        });

        //Practice_Button
        Practice_Button = THelper.GetChild_Component<Button>(gameObject, "Practice_Button");
        Practice_Button.onClick.AddListener(() => { 
            Page_Id = TPage_Ids.Practice_Page;
        });

        //Tips_Button
        Tips_Button = THelper.GetChild_Component<Button>(gameObject, "Tips_Button");
        Tips_Button.onClick.AddListener(() =>
        {
            Page_Id = TPage_Ids.Tips_Page;
        });

        //Options_Button
        Options_Button = THelper.GetChild_Component<Button>(gameObject, "Options_Button");
        Options_Button.onClick.AddListener(() => { 
            Page_Id = TPage_Ids.Options_Page;
        });

        //Mask_Image
		Mask_Image = THelper.GetChild_Component<Image>(gameObject, "Mask_Image");
    }

    // Use this for initialization
    void Start() {
        // Raises the flag once so the first Update sees a pending change.
        FUpdate_Flag = true;
    }

    //  Update  
    void Update()
    {
        if (FUpdate_Flag)
        {
            FUpdate_Flag = false;
        }
    }

    // Interactable
    public bool Interactable
    {
        get { return FInteractable; }
        // Only this setter touches Mask_Image, so until the first assignment the mask keeps its
        // scene state while FInteractable reads false.
        set { 
            FInteractable = value; 
            Mask_Image.gameObject.SetActive(!FInteractable);
        }
    }
}
