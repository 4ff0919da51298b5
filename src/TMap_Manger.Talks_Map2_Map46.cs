/*
 * Runs the talk scenes for maps 2, 23, 34, 4, 44 and 46: each public Disp_MapN_Talk method
 * switches on FActor.Id, the actor being spoken to, and starts a coroutine for that actor. The
 * coroutines share the TText_Plane singleton. Each one shows a line or a menu, then yields every
 * frame until a flag on that panel (Check_Disp_Text_End, Wait_Talk_Menu or Wait_Text_Flag) clears,
 * and only then goes on to the next step. Menu scenes read Talk_Menu_Ans after the wait, and some
 * change TGameData: HP, MP, poisoning, items and event flags. Most scenes end by hiding the text
 * panel and the speaker's talk info, so the order show, wait, hide must be kept.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
///------------------------------------------------------------------
/// <summary>
///       そのMap独自動作
/// </summary>
///------------------------------------------------------------------
public partial class TMap_Manger : MonoBehaviour {

//////////////////////////////////////////////////////////////////////
/// <summary>
/// Map2動作
/// </summary>
//////////////////////////////////////////////////////////////////////
	public void Disp_Map2_Talk(){
		// Each recognised id starts exactly one coroutine; an id not listed here starts nothing
		// and returns silently.
		switch(FActor.Id) {
		case 1:	// Kids
			// Rows of talk data are int pairs handed to OnCoroutine_Disp_Actor_Talk. In the loops
			// in this file, column 0 picks the speaker and column 1 the message number, so {1, 1}
			// is one row and {4, 1},{4, 2} are two rows shown in order.
			int[,] ary1 = new int[1, 2] {
								{1, 1}, 
							};
			StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, ary1));
			break;
		case 2:	// HotelMaa
			// Ids 2, 3, 5 and 6 open the shared shop coroutines instead of a dialogue, so they
			// take no talk table.
			StartCoroutine(OnCoroutine_Hotel_Shop());
			break;
		case 3:	// Guard
			StartCoroutine(OnCoroutine_Item_Shop());
			break;
		case 4:	// men
			int[,] ary4 = new int[2, 2] {
									{4, 1}, 
									{4, 2}, 
							};
			StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, ary4));
			break;
		case 5:	// JobMaa
			StartCoroutine(OnCoroutine_Record_Shop());
			break;
		case 6:	// WeponMaa
			StartCoroutine(OnCoroutine_Arms_Shop());
			break;
		case 7:	// uf
			int[,] ary7 = new int[2, 2] {
									{7, 1}, 
									{7, 2}, 
							};
			StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, ary7));
			break;
		case 8:	// mam
			int[,] ary8 = new int[1, 2] {
									{8, 1}, 
							};
			StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, ary8));
			break;
		case 9:	// old
			int[,] ary9 = new int[2, 2] {
									{9, 1}, 
									{9, 2}, 
							};
			StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, ary9));
			break;
		case 10:	// woman
			// The scripted scene runs only when the player is hurt or poisoned. For example, HP 7
			// runs OnCoroutine_Disp_Map2_Actor10, and so does HP 50 with Poisoning 1. HP 12 with
			// Poisoning 0 shows the plain two-row talk {10,1},{10,7}.
			if(TGameData.Instance.HP < 10 || TGameData.Instance.Poisoning > 0){
				StartCoroutine(OnCoroutine_Disp_Map2_Actor10());
			}else {
				int[,] ary10 = new int[2, 2] {
										{10, 1}, 
										{10, 7}, 
								};
				StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, ary10));
			}
			break;
		case 11:	// saturin
			int[,] ary11 = new int[1, 2] {
									{11, 1}, 
							};
			StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, ary11));
			break;
		case 12:	// saturin
			int[,] ary12 = new int[1, 2] {
									{11, 1}, 
							};
			StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, ary12));
			break;
		case 21:
			StartCoroutine(OnCoroutine_Map2_Actor21());
			break;
		case 22:
			StartCoroutine(OnCoroutine_Map2_Actor22());
			break;
		case 23:
			StartCoroutine(OnCoroutine_Map2_Actor23());
			break;
		case 24:
			StartCoroutine(OnCoroutine_Map2_Actor24());
			break;
		case 25:
			StartCoroutine(OnCoroutine_Map2_Actor25());
			break;
		}
	}//Disp_Map2_Talk

	//------------------------------------------------------------------
	// PLAYER Dad
	//------------------------------------------------------------------
	private IEnumerator OnCoroutine_Map2_Actor21() {
		// A yes/no rest scene. It shows a greeting and offers a two-choice menu. On answer 0 it
		// plays the rest animation, fully restores HP and MP, sets item 5's count, and shows a
		// closing line over a picture. Any other answer skips straight to the cleanup.
		TText_Plane _ins=TText_Plane.Instance;
		FActor.Actor_Info.Display_Talk_Info();
		THelper.PlayMusic("bgm/AKM026", 0.5f, 0.5f, true);

		// フキダシ
		_ins.Display_Actor_Text(21, 1);
		// Yields once per frame until the first line has finished displaying, so the menu cannot
		// open over text that is still appearing.
		while(_ins.Check_Disp_Text_End) {
			yield return null;
		}
		THelper.PlaySound(Talk_Menu_AudioClip);
		// Menu choices come from menu texts 73 and 49. The coroutine is suspended until
		// Wait_Talk_Menu clears, and only then is Talk_Menu_Ans read.
		_ins.Display_Talk_Menu(0, TText_Datas.Instance.Get_Menu_Text(73), TText_Datas.Instance.Get_Menu_Text(49));
		while(_ins.Wait_Talk_Menu) {
			yield return null;
		}
		// Answer 0 means the first menu choice. Every other value falls through to the same
		// cleanup as a refusal.
		if(_ins.Talk_Menu_Ans == 0){
			THelper.PlaySound(Hotel_AudioClip);
			TText_Anime_Image.Instance.Show(TText_Anime_Image.TType.Hotel);
			yield return new WaitForSeconds(1.25f);

			// The stat changes are made between FaderIn and FaderOut, after a 1 second wait, so
			// the refill happens while the circle mask transition is running.
			TCircle_Mask.Instance.FaderIn(TPlayer.Instance.transform.position, 0.5f);
			yield return new WaitForSeconds(1f);
			TGameData.Instance.HP=TGameData.Instance.Max_HP;
			TGameData.Instance.MP=TGameData.Instance.Max_MP;
			// Of the five rest scenes in this file, only this one touches an item count. It sets
			// the count of item 5 to 10 rather than adding to it.
			TGameData.Instance.Set_Item_CC(5, 10);

			TCircle_Mask.Instance.FaderOut(TPlayer.Instance.transform.position, 0.5f);
			_ins.Display_Picture(11, 1f);
			_ins.Display_Actor_Text(21, 2);
			// The status panel is refreshed only after HP and MP are assigned, so the displayed
			// values match the new ones.
			TStatus_Plane.Instance.Update_HP();
			TStatus_Plane.Instance.Update_MP();
			// Waits for the closing line to be dismissed before the picture is removed.
			while(_ins.Wait_Text_Flag) {
				yield return null;
			}
			_ins.Hiden_Picture();

		}
		// Reached on both menu answers, so the text panel and the speaker's talk info are always
		// hidden when the scene ends.
		_ins.Hiden();
		FActor.Actor_Info.Hiden();
}

	//------------------------------------------------------------------
	// PLAYER Mom
	//------------------------------------------------------------------
	private IEnumerator OnCoroutine_Map2_Actor22() {
		// The same rest flow as OnCoroutine_Map2_Actor21, but it gives no item, shows picture 15,
		// and speaks two closing lines that take the player's name. It waits after each line.
		TText_Plane _ins=TText_Plane.Instance;
		FActor.Actor_Info.Display_Talk_Info();
		THelper.PlayMusic("bgm/AKM026", 0.5f, 0.5f, true);

		// フキダシ
		_ins.Display_Actor_Text(22, 1);
		while(_ins.Check_Disp_Text_End) {
			yield return null;
		}
		THelper.PlaySound(Talk_Menu_AudioClip);
		_ins.Display_Talk_Menu(0, TText_Datas.Instance.Get_Menu_Text(73), TText_Datas.Instance.Get_Menu_Text(49));
		while(_ins.Wait_Talk_Menu) {
			yield return null;
		}
		if(_ins.Talk_Menu_Ans == 0){
			THelper.PlaySound(Hotel_AudioClip);
			TText_Anime_Image.Instance.Show(TText_Anime_Image.TType.Hotel);
			yield return new WaitForSeconds(1.25f);

			TCircle_Mask.Instance.FaderIn(TPlayer.Instance.transform.position, 0.5f);
			yield return new WaitForSeconds(1f);
			TGameData.Instance.HP=TGameData.Instance.Max_HP;
			TGameData.Instance.MP=TGameData.Instance.Max_MP;

			TCircle_Mask.Instance.FaderOut(TPlayer.Instance.transform.position, 0.5f);
			_ins.Display_Picture(15, 1f);
			// The player's name is passed into the text so the message can include it. The next
			// line waits on Wait_Text_Flag before message 3 replaces it.
			_ins.Display_Actor_Text(22, 2, TGameData.Instance.Player_Name);
			TStatus_Plane.Instance.Update_HP();
			TStatus_Plane.Instance.Update_MP();
			while(_ins.Wait_Text_Flag) {
				yield return null;
			}
			_ins.Display_Actor_Text(22, 3,  TGameData.Instance.Player_Name);
			while(_ins.Wait_Text_Flag) {
				yield return null;
			}
			_ins.Hiden_Picture();

		}
		_ins.Hiden();
		FActor.Actor_Info.Hiden();
}

	//------------------------------------------------------------------
	// ONE ._.
	//------------------------------------------------------------------
	private IEnumerator  OnCoroutine_Map2_Actor23() {
		// The same rest flow again, with text key 23. Music starts before the panel is fetched,
		// and no picture is displayed before the two closing lines.
		THelper.PlayMusic("bgm/AKM026", 0.5f, 0.5f, true);
		TText_Plane _ins=TText_Plane.Instance;
		FActor.Actor_Info.Display_Talk_Info();

		// フキダシ
		_ins.Display_Actor_Text(23, 1);
		while(_ins.Check_Disp_Text_End) {
			yield return null;
		}
		THelper.PlaySound(Talk_Menu_AudioClip);
		_ins.Display_Talk_Menu(0, TText_Datas.Instance.Get_Menu_Text(73), TText_Datas.Instance.Get_Menu_Text(49));
		while(_ins.Wait_Talk_Menu) {
			yield return null;
		}
		if(_ins.Talk_Menu_Ans == 0){
			THelper.PlaySound(Hotel_AudioClip);
			TText_Anime_Image.Instance.Show(TText_Anime_Image.TType.Hotel);
			yield return new WaitForSeconds(1.25f);

			TCircle_Mask.Instance.FaderIn(TPlayer.Instance.transform.position, 0.5f);
			yield return new WaitForSeconds(1f);
			TGameData.Instance.HP=TGameData.Instance.Max_HP;
			TGameData.Instance.MP=TGameData.Instance.Max_MP;

			TCircle_Mask.Instance.FaderOut(TPlayer.Instance.transform.position, 0.5f);
			// Message 2 is shown right after the fade starts, and the status panel updates while
			// it is on screen.
			_ins.Display_Actor_Text(23, 2, TGameData.Instance.Player_Name);
			TStatus_Plane.Instance.Update_HP();
			TStatus_Plane.Instance.Update_MP();
			while(_ins.Wait_Text_Flag) {
				yield return null;
			}
			_ins.Display_Actor_Text(23, 3,  TGameData.Instance.Player_Name);
			while(_ins.Wait_Text_Flag) {
				yield return null;
			}
			_ins.Hiden_Picture();

		}
		_ins.Hiden();
		FActor.Actor_Info.Hiden();
}

	//------------------------------------------------------------------
	// TWO =_=
	//------------------------------------------------------------------
	private IEnumerator  OnCoroutine_Map2_Actor24() {
		// The rest flow with picture 17. Its first closing line (24, 2) takes no player name, and
		// the second one does.
		THelper.PlayMusic("bgm/AKM026", 0.5f, 0.5f, true);
		TText_Plane _ins=TText_Plane.Instance;
		FActor.Actor_Info.Display_Talk_Info();

		// フキダシ
		_ins.Display_Actor_Text(24, 1);
		while(_ins.Check_Disp_Text_End) {
			yield return null;
		}
		THelper.PlaySound(Talk_Menu_AudioClip);
		_ins.Display_Talk_Menu(0, TText_Datas.Instance.Get_Menu_Text(73), TText_Datas.Instance.Get_Menu_Text(49));
		while(_ins.Wait_Talk_Menu) {
			yield return null;
		}
		if(_ins.Talk_Menu_Ans == 0){
			THelper.PlaySound(Hotel_AudioClip);
			TText_Anime_Image.Instance.Show(TText_Anime_Image.TType.Hotel);
			yield return new WaitForSeconds(1.25f);

			TCircle_Mask.Instance.FaderIn(TPlayer.Instance.transform.position, 0.5f);
			yield return new WaitForSeconds(1f);
			TGameData.Instance.HP=TGameData.Instance.Max_HP;
			TGameData.Instance.MP=TGameData.Instance.Max_MP;

			TCircle_Mask.Instance.FaderOut(TPlayer.Instance.transform.position, 0.5f);
			_ins.Display_Picture(17, 1f);
			_ins.Display_Actor_Text(24, 2);
			TStatus_Plane.Instance.Update_HP();
			TStatus_Plane.Instance.Update_MP();
			while(_ins.Wait_Text_Flag) {
				yield return null;
			}
			_ins.Display_Actor_Text(24, 3,  TGameData.Instance.Player_Name);
			while(_ins.Wait_Text_Flag) {
				yield return null;
			}
			_ins.Hiden_Picture();

		}
		_ins.Hiden();
		FActor.Actor_Info.Hiden();
}

	//------------------------------------------------------------------
	// Three ..
	//------------------------------------------------------------------
	private IEnumerator  OnCoroutine_Map2_Actor25() {
		// The rest flow for text key 25. It does not call Display_Talk_Info on FActor, and at the
		// end it hides the player's Actor_Info rather than FActor's.
		THelper.PlayMusic("bgm/AKM026", 0.5f, 0.5f, true);
		TText_Plane _ins=TText_Plane.Instance;
		TActor _actor = null;

		// フキダシ
		_ins.Display_Actor_Text(25, 1);
		while(_ins.Check_Disp_Text_End) {
			yield return null;
		}
		THelper.PlaySound(Talk_Menu_AudioClip);
		_ins.Display_Talk_Menu(0, TText_Datas.Instance.Get_Menu_Text(73), TText_Datas.Instance.Get_Menu_Text(49));
		while(_ins.Wait_Talk_Menu) {
			yield return null;
		}
		if(_ins.Talk_Menu_Ans == 0){
			THelper.PlaySound(Hotel_AudioClip);
			TText_Anime_Image.Instance.Show(TText_Anime_Image.TType.Hotel);
			yield return new WaitForSeconds(1.25f);

			TCircle_Mask.Instance.FaderIn(TPlayer.Instance.transform.position, 0.5f);
			yield return new WaitForSeconds(1f);
			TGameData.Instance.HP=TGameData.Instance.Max_HP;
			TGameData.Instance.MP=TGameData.Instance.Max_MP;

			TCircle_Mask.Instance.FaderOut(TPlayer.Instance.transform.position, 0.5f);
			// Picture 24 is shown before the two name-bearing closing lines and is removed after
			// the second one is dismissed.
			_ins.Display_Picture(24, 1f);
			_ins.Display_Actor_Text(25, 2, TGameData.Instance.Player_Name);
			TStatus_Plane.Instance.Update_HP();
			TStatus_Plane.Instance.Update_MP();
			while(_ins.Wait_Text_Flag) {
				yield return null;
			}
			_ins.Display_Actor_Text(25, 3,  TGameData.Instance.Player_Name);
			while(_ins.Wait_Text_Flag) {
				yield return null;
			}
			_ins.Hiden_Picture();

		}
		_ins.Hiden();
		TPlayer.Instance.Actor_Info.Hiden();
}

//////////////////////////////////////////////////////////////////////
/// <summary>
/// Map2 Actor10動作
/// </summary>
//////////////////////////////////////////////////////////////////////
	private IEnumerator OnCoroutine_Disp_Map2_Actor10(){
		// The hurt-or-poisoned scene for actor 10. If the player accepts, it restores HP, clears
		// poisoning, and gives one item chosen by how low HP was. If the player declines, only a
		// parting line is shown.
		TText_Plane _ins=TText_Plane.Instance;
		// Actor 10 is fetched from TActors by a fixed id instead of through FActor. The dispatcher
		// only reaches this coroutine from case 10, so both refer to the same id.
		TActor _actor = TActors.Instance.Get_Actor(10);
		_actor.Actor_Info.Display_Talk_Info();

		// フキダシ
		_ins.Display_Actor_Text(10, 2, TGameData.Instance.Player_Name);
		while(_ins.Check_Disp_Text_End) {
			yield return null;
		}
		// The actor's talk info is hidden before the menu opens, so only the menu is on screen
		// while the player chooses.
		_actor.Actor_Info.Hiden();
		
		THelper.PlaySound(Talk_Menu_AudioClip);
		// This menu uses menu texts 54 and 55, unlike the rest scenes' 73 and 49.
		_ins.Display_Talk_Menu(0, TText_Datas.Instance.Get_Menu_Text(54), TText_Datas.Instance.Get_Menu_Text(55));
		while(_ins.Wait_Talk_Menu) {
			yield return null;
		}
		if(_ins.Talk_Menu_Ans == 0){
			// On acceptance, the player's talk info marks the player as the speaker of message 3.
			TPlayer.Instance.Actor_Info.Display_Talk_Info();
			_ins.Display_Actor_Text(10, 3, TGameData.Instance.Player_Name);
			while(_ins.Check_Disp_Text_End) {
				yield return null;
			}
			TPlayer.Instance.Actor_Info.Hiden();
			// The text is cleared before the fade, so no message stays on screen during the
			// transition.
			_ins.Hiden_Text();


			//感電・回復メッセージ作成
			TCircle_Mask.Instance.FaderIn(TPlayer.Instance.transform.position, 0.5f);
			yield return new WaitForSeconds(1f);
			// The fade-out starts here. HP is sampled into _get_item4 before it is overwritten,
			// because after the restore HP equals Max_HP and the comparison would no longer
			// reflect the wound.
			TCircle_Mask.Instance.FaderOut(TPlayer.Instance.transform.position, 0.5f);

			// HPが5以下かどうか取得
			bool _get_item4 = TGameData.Instance.HP <= 5;

			// HPを回復
			TGameData.Instance.HP = TGameData.Instance.Max_HP;
			// The restore happens whether or not the player was poisoned. Only the effect shown
			// and the poison reset differ.
			TStatus_Plane.Instance.Update_HP();

			// 毒だった場合は毒を消す
			if(TGameData.Instance.Poisoning > 0){
				// When poisoned, effect 6 plays, Poisoning is set to 0 and the blood overlay is
				// hidden. Without poison, effect 7 plays instead. Either path then waits 1 second.
				Disp_Map_FX(6, TPlayer.Instance.transform);
				if(TGameData.Instance.Poisoning > 0 ){
					TGameData.Instance.Poisoning = 0;
					TBlood_Image.Instance.Hiden(false);
				}
			}else {
				Disp_Map_FX(7, TPlayer.Instance.transform);
			}
			yield return new WaitForSeconds(1f);

			// HPが残り5以下だったら木の実をあげる
			if(_get_item4)
			{
				// The gift depends on the HP sampled before healing. HP 4 gives item 4 with
				// messages 5 and 6. HP 8, or any HP of 6 or more with poison, gives item 3 with
				// messages 8 and 9.
				_actor.Actor_Info.Display_Talk_Info();
				_ins.Display_Actor_Text(10, 5, TGameData.Instance.Player_Name);
				while(_ins.Wait_Text_Flag) {
					yield return null;
				}
				_actor.Actor_Info.Hiden();
				_ins.Hiden_Text();
				// Add_Item_CC adds one to the current count rather than setting it, unlike
				// Set_Item_CC in OnCoroutine_Map2_Actor21. Effect 2 plays at the player
				// afterwards.
				TGameData.Instance.Add_Item_CC(4, 1);
				Disp_Map_FX(2, TPlayer.Instance.transform);
				yield return new WaitForSeconds(1f);
				_ins.Display_Actor_Text(10, 6, TGameData.Instance.Player_Name);
				while(_ins.Wait_Text_Flag) {
					yield return null;
				}
			}else {	// HPが高かったら薬草をあげる
				_actor.Actor_Info.Display_Talk_Info();
				_ins.Display_Actor_Text(10, 8, TGameData.Instance.Player_Name);
				while(_ins.Wait_Text_Flag) {
					yield return null;
				}
				_actor.Actor_Info.Hiden();
				_ins.Hiden_Text();
				// The same item-granting steps as the low-HP branch, but with item 3.
				TGameData.Instance.Add_Item_CC(3, 1);
				Disp_Map_FX(2, TPlayer.Instance.transform);
				yield return new WaitForSeconds(1f);
				_ins.Display_Actor_Text(10, 9, TGameData.Instance.Player_Name);
				while(_ins.Wait_Text_Flag) {
					yield return null;
				}
			}
			
			//帰りのメッセージ
			TPlayer.Instance.Actor_Info.Display_Talk_Info();
			// The closing message 6 is shown with the player's talk info, and it runs after either
			// gift branch.
			_ins.Display_Actor_Text(10, 6, TGameData.Instance.Player_Name);
			while(_ins.Wait_Text_Flag) {
				yield return null;
			}
			TPlayer.Instance.Actor_Info.Hiden();

		}else	{
			// Declining skips the healing and gifts entirely. Only message 6 is shown, with the
			// player as speaker.
			TPlayer.Instance.Actor_Info.Display_Talk_Info();
			_ins.Display_Actor_Text(10, 6, TGameData.Instance.Player_Name);
			while(_ins.Wait_Text_Flag) {
				yield return null;
			}
			TPlayer.Instance.Actor_Info.Hiden();
		}
		// The final cleanup runs on both answers. The actor's talk info was already hidden before
		// the menu.
		_ins.Hiden();
}



//////////////////////////////////////////////////////////////////////////
/// <summary>
/// Map23動作
/// </summary>
//////////////////////////////////////////////////////////////////////////
	public void Disp_Map23_Talk(){
		// Map 23 has one scripted actor; every other id does nothing.
		switch(FActor.Id) {
		case 1:	// Soldier
			StartCoroutine(OnCoroutine_Map23_Actor1());
			break;
		}
	}//Disp_Map23_Talk

	//----------------------------------------------------------
	// Soldier
	//----------------------------------------------------------
	private IEnumerator OnCoroutine_Map23_Actor1() {
		TText_Plane _ins=TText_Plane.Instance;
		FActor.Actor_Info.Display_Talk_Info();
		// The player gets an exclamation marker and the control panel is hidden before the
		// dialogue. Nothing in this coroutine shows the control panel again.
		TPlayer.Instance.Actor_Info.Display_Exclamation_Info();
		TControl_Plane.Instance.Hiden();

		// フキダシ
		int[,] _ary0;
		// Event flag 23 equal to 1 selects the single repeat line (speaker 1, message 5). Any
		// other value plays the five-row intro, which alternates actor 7 and the player (id 0).
		if(TGameData.Instance.Get_Events_Flag(23) == 1){
			_ary0 = new int[1, 2]  {
							{1, 5}, 
					};
		}else{	// Intro
			_ary0 = new int[5, 2]  {
							{7, 0		}, 
							{0, 1		}, 
							{7, 2		}, 
							{0, 3		}, 
							{7, 4		}, 
					};
		}
		TActor _actor = null;
		int _cc = _ary0.GetLength(0);
		// Each row is played in order. For the row {0, 1}, the player's talk info is shown and
		// text (1, 1) is displayed. For the row {7, 2}, actor 7 is looked up and text (1, 2) is
		// displayed.
		for(int a = 0; a < _cc; a++) {
			int _actor_id  = _ary0[a, 0];
			int _message_no = _ary0[a, 1];
			if(_actor_id == 0){
				_actor=null;
				TPlayer.Instance.Actor_Info.Display_Talk_Info();
			}else{
				// Get_Actor may return null. In that case no talk info is shown for the row, but
				// its text is still displayed and waited on.
				_actor=TActors.Instance.Get_Actor(_actor_id);
				if(_actor != null){
					_actor.Actor_Info.Display_Talk_Info();
				}
			}
				// The text key is always 1, whichever row's speaker is active. Only the message
				// number comes from the table.
				_ins.Display_Actor_Text(1, _message_no, TGameData.Instance.Player_Name);
				while(_ins.Wait_Text_Flag) {
					yield return null;
				}
				if(_actor != null){
					_actor.Actor_Info.Hiden();
				}
				// Both the actor's and the player's talk info are hidden after each row, so the
				// next speaker starts with a clean marker.
				TPlayer.Instance.Actor_Info.Hiden();
		}
		// After the loop the panel and the player's info are hidden again, and FActor's info is
		// hidden as well.
		_ins.Hiden();

		TPlayer.Instance.Actor_Info.Hiden();
		_ins.Hiden();
		FActor.Actor_Info.Hiden();
}




//////////////////////////////////////////////////////////////////////////
/// <summary>
/// Map34動作
/// </summary>
//////////////////////////////////////////////////////////////////////////
	public void Disp_Map34_Talk(){
		// Map 34: id 1 opens the item shop and id 2 starts event 53. Every other listed id plays a
		// single row built from its own id, so id 9 gives {9, 1}.
		switch(FActor.Id) {
		case 1:	// GOHOUSHI
			StartCoroutine(OnCoroutine_Item_Shop());
			break;
		case 2:	// HEISHI
			StartCoroutine(OnCoroutine_Disp_Event53());
			break;
		case 3:	// OBAA
			// FActor.Id is read when the array is built, so the row always matches the actor that
			// was talked to.
			int[,] ary3 = new int[1, 2] {
									{FActor.Id, 1		}, 
							};
			StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, ary3));
			break;
		case 4:	// EnemyMap3-2(1)
			int[,] ary4 = new int[1, 2] {
									{FActor.Id, 1		}, 
							};
			StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, ary4));
			break;
		case 5:	// BINME
			int[,] ary5 = new int[1, 2] {
									{FActor.Id, 1		}, 
							};
			StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, ary5));
			break;
		case 6:	// AKENME
			int[,] ary6 = new int[1, 2] {
									{FActor.Id, 1		}, 
							};
			StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, ary6));
			break;
		case 7:	// AIREI
			int[,] ary7 = new int[1, 2] {
									{FActor.Id, 1		}, 
							};
			StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, ary7));
			break;
		case 8:	// TMSJ
			int[,] ary8 = new int[1, 2] {
									{FActor.Id, 1		}, 
							};
			StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, ary8));
			break;
		case 9:	// SATURIN
			int[,] ary9 = new int[1, 2] {
									{FActor.Id, 1		}, 
							};
			StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, ary9));
			break;
		case 10:	// MS09
			int[,] ary10 = new int[1, 2] {
									{FActor.Id, 1		}, 
							};
			StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, ary10));
			break;
		case 11:	// RIARU
			int[,] ary11 = new int[1, 2] {
									{FActor.Id, 1		}, 
							};
			StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, ary11));
			break;
		case 12:	// RIARU
			int[,] ary12 = new int[1, 2] {
									{FActor.Id, 1		}, 
							};
			StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, ary12));
			break;
		case 13:	// SHISHOU
			int[,] ary13 = new int[1, 2] {
									{FActor.Id, 1		}, 
							};
			StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, ary13));
			break;
		case 14:	// TSUMABOS
			int[,] ary14 = new int[1, 2] {
									{FActor.Id, 1		}, 
							};
			StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, ary14));
			break;
		case 15:	// EnemyMap3-5G
			int[,] ary15 = new int[1, 2] {
									{FActor.Id, 1		}, 
							};
			StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, ary15));
			break;
		case 16:	// EnemyMap3-5G
			int[,] ary16 = new int[1, 2] {
									{FActor.Id, 1		}, 
							};
			StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, ary16));
			break;
		case 17:	// EnemyMap3-4
			int[,] ary17 = new int[1, 2] {
									{FActor.Id, 1		}, 
							};
			StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, ary17));
			break;
		case 18:	// EnemyMap3-4
			int[,] ary18 = new int[1, 2] {
									{FActor.Id, 1		}, 
							};
			StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, ary18));
			break;
		case 19:	// risha
			int[,] ary19 = new int[1, 2] {
									{FActor.Id, 1		}, 
							};
			StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, ary19));
			break;
		case 20:	// risha
			int[,] ary20 = new int[1, 2] {
									{FActor.Id, 1		}, 
							};
			StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, ary20));
			break;
		case 21:	// super
			int[,] ary21 = new int[1, 2] {
									{FActor.Id, 1		}, 
							};
			StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, ary21));
			break;
		case 22:	// EnemyMap3-6
			int[,] ary22 = new int[1, 2] {
									{FActor.Id, 1		}, 
							};
			StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, ary22));
			break;
		case 23:	// isekai2
			int[,] ary23 = new int[1, 2] {
									{FActor.Id, 1		}, 
							};
			StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, ary23));
			break;
		case 24:	// mesugaki
			int[,] ary24 = new int[1, 2] {
									{FActor.Id, 1		}, 
							};
			StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, ary24));
			break;
		case 25:	// sala
			int[,] ary25 = new int[1, 2] {
									{FActor.Id, 1		}, 
							};
			StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, ary25));
			break;
		}
	}//Disp_Map34_Talk

//////////////////////////////////////////////////////////////////////////
/// <summary>
/// Map4動作
/// </summary>
//////////////////////////////////////////////////////////////////////////
	public void Disp_Map4_Talk(){
		// Map 4: ids 1 to 6 play one or two rows keyed by the actor's own id. Id 7 starts event 5,
		// and ids 8 to 11 open the four shop coroutines.
		switch(FActor.Id) {
		case 1:	// oba2
			int[,] ary1 = new int[1, 2] {
									{FActor.Id, 1 }, 
							};
			StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, ary1));
			break;
		case 2:	// BINME2
			int[,] ary2 = new int[1, 2] {
									{FActor.Id, 1		}, 
							};
			StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, ary2));
			break;
		case 3:	// JISOU
			// A two-row table, so id 3 plays {3,1} and then {3,2}.
			int[,] ary3 = new int[2, 2] {
									{FActor.Id, 1		}, 
									{FActor.Id, 2		}, 
							};
			StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, ary3));
			break;
		case 4:	// oyajbaoba
			int[,] ary4 = new int[1, 2] {
									{FActor.Id, 1		}, 
							};
			StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, ary4));
			break;
		case 5:	// AMB
			int[,] ary5 = new int[2, 2] {
									{FActor.Id, 1		}, 
									{FActor.Id, 2		}, 
							};
			StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, ary5));
			break;
		case 6:	// ISEKAI3
			int[,] ary6 = new int[1, 2] {
									{FActor.Id, 1		}, 
							};
			StartCoroutine(OnCoroutine_Disp_Actor_Talk(FActor.Id, ary6));
			break;
		case 7:	// BINME3
			// This actor's scene is an event coroutine rather than a talk table.
			StartCoroutine(OnCoroutine_Disp_Event5());
			break;
		case 8:	//Record Shop
			StartCoroutine(OnCoroutine_Record_Shop());
			break;
			case 9:	// Inn Shop
			StartCoroutine(OnCoroutine_Hotel_Shop());
			break;
		case 10:	// Weapon Equipment Shop
			StartCoroutine(OnCoroutine_Arms_Shop());
			break;
		case 11:	// Item Purchase Location
			StartCoroutine(OnCoroutine_Item_Shop());
			break;
		}
	}//Disp_Map4_Talk

	//----------------------------------------------------------
	// oba2
	//----------------------------------------------------------
	private IEnumerator  OnCoroutine_Map4_Actor1() {
		// The Map 4 single-actor coroutines each show one line keyed by the actor number, wait for
		// it to finish, and then hide the panel and FActor's talk info.
		TText_Plane _ins=TText_Plane.Instance;
		FActor.Actor_Info.Display_Talk_Info();

		// フキダシ
		_ins.Display_Actor_Text(1, 1);
		while(_ins.Wait_Text_Flag) {
			yield return null;
		}
		_ins.Hiden();
		FActor.Actor_Info.Hiden();
}

	//----------------------------------------------------------
	// BINME2
	//----------------------------------------------------------
	private IEnumerator  OnCoroutine_Map4_Actor2() {
		TText_Plane _ins=TText_Plane.Instance;
		FActor.Actor_Info.Display_Talk_Info();

		// フキダシ
		_ins.Display_Actor_Text(2, 1);
		while(_ins.Wait_Text_Flag) {
			yield return null;
		}
		_ins.Hiden();
		FActor.Actor_Info.Hiden();
}

	//----------------------------------------------------------
	// JISOU
	//----------------------------------------------------------
	private IEnumerator  OnCoroutine_Map4_Actor3() {
		TText_Plane _ins=TText_Plane.Instance;
		FActor.Actor_Info.Display_Talk_Info();

		// フキダシ
		_ins.Display_Actor_Text(3, 1);
		while(_ins.Wait_Text_Flag) {
			yield return null;
		}
		// JISOU's scene shows two messages in sequence, waiting between them so the second does
		// not replace the first early.
		_ins.Display_Actor_Text(3, 2);
		while(_ins.Wait_Text_Flag) {
			yield return null;
		}
		_ins.Hiden();
		FActor.Actor_Info.Hiden();
}

	//----------------------------------------------------------
	// oyajbaoba
	//----------------------------------------------------------
	private IEnumerator  OnCoroutine_Map4_Actor4() {
		TText_Plane _ins=TText_Plane.Instance;
		FActor.Actor_Info.Display_Talk_Info();

		// フキダシ
		_ins.Display_Actor_Text(4, 1);
		while(_ins.Wait_Text_Flag) {
			yield return null;
		}
		_ins.Hiden();
		FActor.Actor_Info.Hiden();
}

	//----------------------------------------------------------
	// AMB
	//----------------------------------------------------------
	private IEnumerator  OnCoroutine_Map4_Actor5() {
		TText_Plane _ins=TText_Plane.Instance;
		FActor.Actor_Info.Display_Talk_Info();

		// フキダシ
		_ins.Display_Actor_Text(5, 1);
		while(_ins.Wait_Text_Flag) {
			yield return null;
		}
		_ins.Hiden();
		FActor.Actor_Info.Hiden();
}

	//----------------------------------------------------------
	// ISEKAI3
	//----------------------------------------------------------
	private IEnumerator  OnCoroutine_Map4_Actor6() {
		TText_Plane _ins=TText_Plane.Instance;
		FActor.Actor_Info.Display_Talk_Info();

		// フキダシ
		_ins.Display_Actor_Text(6, 1);
		while(_ins.Wait_Text_Flag) {
			yield return null;
		}
		_ins.Hiden();
		FActor.Actor_Info.Hiden();
}

	//----------------------------------------------------------
	// BINME3
	//----------------------------------------------------------
	private IEnumerator  OnCoroutine_Map4_Actor7() {
		TText_Plane _ins=TText_Plane.Instance;

		FActor.Actor_Info.Display_Talk_Info();

		// フキダシ
		_ins.Display_Actor_Text(4, 1);
		// This waits on the same text key (4, 1) that OnCoroutine_Map4_Actor4 displays.
		while(_ins.Wait_Text_Flag) {
			yield return null;
		}
		_ins.Hiden();
		FActor.Actor_Info.Hiden();
}



//////////////////////////////////////////////////////////////////////////
/// <summary>
/// Map44動作
/// </summary>
//////////////////////////////////////////////////////////////////////////
	public void Disp_Map44_Talk(){
		// On Map 44 each actor starts a numbered event coroutine, numbers 9 to 11, instead of a
		// talk table.
		switch(FActor.Id) {
		case 1:
			StartCoroutine(OnCoroutine_Disp_Event9());		// Kids(Female)
			break;
		case 2:
			StartCoroutine(OnCoroutine_Disp_Event10());		// Kids(Male)
			break;
		case 3:
			StartCoroutine(OnCoroutine_Disp_Event11());		// Dr.JACO
			break;
		}
	}//Disp_Map44_Talk

//////////////////////////////////////////////////////////////////////////
/// <summary>
/// Map46動作
/// </summary>
//////////////////////////////////////////////////////////////////////////
	public void Disp_Map46_Talk(){
		// Map 46 sends each of the four ids to its own coroutine.
		switch(FActor.Id) {
		case 1:	// Mr. concept
			StartCoroutine(OnCoroutine_Map46_Actor1());
			break;
		case 2:	// konseputoman
			StartCoroutine(OnCoroutine_Map46_Actor2());
			break;
		case 3:	// Mr.Right
			StartCoroutine(OnCoroutine_Map46_Actor3());
			break;
		case 4:	// miss.right
			StartCoroutine(OnCoroutine_Map46_Actor4());
			break;
		}
	}//Disp_Map46_Talk

	//----------------------------------------------------------
	// 怖い人達①
	//----------------------------------------------------------
	private IEnumerator  OnCoroutine_Map46_Actor1() {
		int _eventno = 46;
		TText_Plane _ins=TText_Plane.Instance;
		int _actor_id = 0;
		int _message_no = 0;
		int[,] _ary = new int[2, 2]{
									{1	,	1		}, 
									{1	,	2		}, 
								};
		// The loop plays rows where speaker 0 means the player and any other value is looked up in
		// TActors. Here both rows use actor 1, so actor 1's talk info is shown for messages 1 and
		// then 2.
		TActor _actor = null;
		int _cc = _ary.GetLength(0);
		for(int a = 0; a < _cc; a++) {
			_actor_id = _ary[a,0];
			_message_no = _ary[a,1];
			if(_actor_id == 0){
				_actor = null;
				TPlayer.Instance.Actor_Info.Display_Talk_Info();
			}else{
				_actor=TActors.Instance.Get_Actor(_actor_id);
				if(_actor != null){
					_actor.Actor_Info.Display_Talk_Info();
				}
			}
			// The text key is fixed at 1 for this scene. The player's name is passed so it can
			// appear in the message.
			_ins.Display_Actor_Text(1, _message_no, TGameData.Instance.Player_Name);
			while(_ins.Wait_Text_Flag) {
				yield return null;
			}
			if(_actor != null){
				_actor.Actor_Info.Hiden();
			}
			// The player's info is hidden every iteration, even for rows spoken by an actor, so no
			// player marker is left from an earlier row.
			TPlayer.Instance.Actor_Info.Hiden();
		}
		_ins.Hiden();
		TPlayer.Instance.Actor_Info.Hiden();
}
	
	//----------------------------------------------------------
	// 怖い人達②
	//----------------------------------------------------------
	private IEnumerator  OnCoroutine_Map46_Actor2() {
		TText_Plane _ins=TText_Plane.Instance;
		int _actor_id = 0;
		int _message_no = 0;
		// One row: actor 4 is marked as speaker while text key 2, message 1 is shown.
		int[,] _ary = new int[1, 2]{
									{4	,	1		}, 
								};
		TActor _actor = null;
		int _cc = _ary.GetLength(0);
		for(int a = 0; a < _cc; a++) {
			_actor_id = _ary[a,0];
			_message_no = _ary[a,1];
			if(_actor_id == 0){
				_actor = null;
				TPlayer.Instance.Actor_Info.Display_Talk_Info();
			}else{
				_actor=TActors.Instance.Get_Actor(_actor_id);
				if(_actor != null){
					_actor.Actor_Info.Display_Talk_Info();
				}
			}
			// This scene's text key is 2, separate from the key 1 that OnCoroutine_Map46_Actor1
			// uses.
			_ins.Display_Actor_Text(2, _message_no, TGameData.Instance.Player_Name);
			while(_ins.Wait_Text_Flag) {
				yield return null;
			}
			if(_actor != null){
				_actor.Actor_Info.Hiden();
			}
			TPlayer.Instance.Actor_Info.Hiden();
		}
		// The event flags change only after every row has been shown. Flag 46 becomes 1 and flag
		// 47 becomes -1, which the adjacent comment describes as showing target 47.
		TGameData.Instance.Set_Events_Flag(46, 1);
		// ターゲット[47]を表示
		TGameData.Instance.Set_Events_Flag(47, -1);
		_ins.Hiden();
		TPlayer.Instance.Actor_Info.Hiden();
}

}
