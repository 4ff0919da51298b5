/*
 * Status panel that shows the player's profile picture, name, experience, HP, MP, level, arms and
 * armor. The values come from TGameData and the labels from TText_Datas. Awake registers the
 * static Instance, finds each child widget by name, and wires two buttons. The buttons step the
 * level down or up within 1..99, set experience to that level's value, and redraw. Show fills
 * every widget and then activates the panel. Hiden deactivates it, and OnDestroy clears Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class TStatus_Image : MonoBehaviour
{
	private TProFile_Image ProFile_Image;
	private TValue_Image Name_Image;
	private TValue_Image Exp_Image;
	private TValue_Image HP_Image;
	private TValue_Image MP_Image;
	private TValue_Image Level_Image;
	private TValue_Image Arms_Image;
	private TValue_Image Armor_Image;
	private Image Admin_Level_Image;
	private Button Sub_Level_Button;
	private Button Add_Level_Button;

	public static TStatus_Image Instance
	{
		get{ return FInstance; }
	}
	private static TStatus_Image FInstance;

	void Awake()
	{
		FInstance = this;

		// Each widget is found by the child object name passed here.
		ProFile_Image = THelper.GetChild_Component< TProFile_Image >( gameObject, "ProFile_Image", true );
		Name_Image = THelper.GetChild_Component< TValue_Image >( gameObject, "Name_Image", true );
		Exp_Image = THelper.GetChild_Component< TValue_Image >( gameObject, "Exp_Image", true );
		HP_Image = THelper.GetChild_Component< TValue_Image >( gameObject, "HP_Image", true );
		MP_Image = THelper.GetChild_Component< TValue_Image >( gameObject, "MP_Image", true );
		Level_Image = THelper.GetChild_Component< TValue_Image >( gameObject, "Level_Image", true );
		Arms_Image = THelper.GetChild_Component< TValue_Image >( gameObject, "Arms_Image", true );
		Armor_Image = THelper.GetChild_Component< TValue_Image >( gameObject, "Armor_Image", true );

		Admin_Level_Image = THelper.GetChild_Component< Image >( gameObject, "Admin_Level_Image", true );

		Sub_Level_Button = THelper.GetChild_Component< Button >( gameObject, "Sub_Level_Button", true );
		// Works only while Level > 1, so the level stops at 1. Exp is then set from Get_Level_Exp
		// for whatever Level holds after Admin_Level_Up. The panel is redrawn, and the page is
		// pointed back to the status page.
		Sub_Level_Button.onClick.AddListener( () => {
			if( TGameData.Instance.Level > 1 ){
				TGameData.Instance.Admin_Level_Up( TGameData.Instance.Level - 1 );
				TGameData.Instance.Exp = TGameData.Instance.Get_Level_Exp( TGameData.Instance.Level );
				Instance.Show();
				TUsed_Items_Plane.Instance.PageId = TUsed_Items_Plane.TPageId.Status_Page;
			}
		} );
		Add_Level_Button = THelper.GetChild_Component< Button >( gameObject, "Add_Level_Button", true );
		// Mirrors the decrease button, with 99 as the upper bound.
		Add_Level_Button.onClick.AddListener( () => {
			if( TGameData.Instance.Level < 99 ){
				TGameData.Instance.Admin_Level_Up( TGameData.Instance.Level + 1 );
				TGameData.Instance.Exp = TGameData.Instance.Get_Level_Exp( TGameData.Instance.Level );
				Instance.Show();
				TUsed_Items_Plane.Instance.PageId = TUsed_Items_Plane.TPageId.Status_Page;
			}
		} );
	}

	void OnDestroy()
	{
		// Clearing the static reference means callers of Instance get null once the panel is
		// destroyed, not the destroyed object.
		FInstance = null;
	}

	void Start ()
	{

	}

	void Update ()
	{

	}

	public void Show()
	{
		// Without an owner the profile image is not updated and keeps whatever it showed before.
		if( TUsers.Instance.Owner != null ){
			ProFile_Image.Show( TUsers.Instance.Owner.Image_Url );
		}

		Name_Image.Show( TText_Datas.Instance.Get_Menu_Text(6), TGameData.Instance.Player_Name );
		Exp_Image.Show( TText_Datas.Instance.Get_Menu_Text(30), TGameData.Instance.Exp.ToString() );
		HP_Image.Show( TText_Datas.Instance.Get_Menu_Text(7), TGameData.Instance.HP.ToString() );
		MP_Image.Show( TText_Datas.Instance.Get_Menu_Text(8), TGameData.Instance.MP.ToString() );
		// The level is shown with a prefix, so level 12 reads "Lv12".
		Level_Image.Show( TText_Datas.Instance.Get_Menu_Text(9), string.Format( "Lv{0}", TGameData.Instance.Level ) );
		Arms_Image.Show( TText_Datas.Instance.Get_Menu_Text(10), TText_Datas.Instance.Get_Arms_Name( TGameData.Instance.Used_Arms ) );
		// Armor uses the same name lookup as arms, Get_Arms_Name.
		Armor_Image.Show( TText_Datas.Instance.Get_Menu_Text(11), TText_Datas.Instance.Get_Arms_Name( TGameData.Instance.Used_Armor ) );

		// The admin level widget is shown only when Admin_Flag is true, and hidden otherwise.
		Admin_Level_Image.gameObject.SetActive( TGameData.Instance.Admin_Flag );

		// Activation comes last, so the panel appears with its values already filled.
		gameObject.SetActive( true );
	}

	public void Hiden()
	{
		gameObject.SetActive( false );
	}
}
