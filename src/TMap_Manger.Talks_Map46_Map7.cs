/*
 * Handles talking to an actor on several maps: each public Disp_MapNN_Talk method switches on
 * FActor.Id, reads event flags, spouse state, item counts or gold from the TGameData singleton,
 * and starts the matching coroutine. Most cases build a small int[,] of {speaker id, message
 * number} rows and pass it to OnCoroutine_Disp_Actor_Talk, while the private coroutines here
 * replay that same loop inline or run a two-choice talk menu. All of them drive the shared
 * TText_Plane singleton: they show text, yield one frame at a time while Wait_Text_Flag,
 * Check_Disp_Text_End or Wait_Talk_Menu stays set, and then branch on Talk_Menu_Ans. Each path
 * ends by hiding the text plane and the speaker's talk info.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class TMap_Manger : MonoBehaviour {

	// =================================================== TMap_Manger ==
	// -------------------------------------------- Map46 Actor3 ==
	private IEnumerator OnCoroutine_Map46_Actor3() {
		// 作業ファイル
		TText_Plane _ins = TText_Plane.Instance;
		// Each row is {speaker id, message number}; this single row makes actor 4 say message 1,
		// so the loop below runs once.
		int[,] _ary = new int[,] {{4,1}};		// 喋る順番	
		TActor _actor = null;					// 喋る人

		// 会話開始
		int _cc = _ary.GetLength(0);
		// Rows play strictly in array order, and each waits for its text to finish before the next
		// starts, so the row order is the order of the dialogue.
		for( int i = 0; i < _cc; i++ ) {
			int _actor_id = _ary[i, 0];
			int _message_no = _ary[i, 1];
			// Speaker id 0 stands for the player: the player's talk info is shown and _actor is
			// cleared, so the hide at the end of the row skips the actor.
			if ( _actor_id == 0 ) {
				// プレイヤー
				_actor = null;
				TPlayer.Instance.Actor_Info.Display_Talk_Info();
			} else {
				// Get_Actor may return null; that row then shows no actor info but still displays
				// its text.
				_actor = TActors.Instance.Get_Actor( _actor_id );
				if ( _actor != null ) {_actor.Actor_Info.Display_Talk_Info();}
			}

			// The first argument is fixed at 3 for every row, independent of the row's speaker id
			// (4 here), and the player name is passed along with the message number.
			_ins.Display_Actor_Text(3, _message_no, TGameData.Instance.Player_Name);

			// メッセージ終了迄まち
			while( _ins.Wait_Text_Flag ) { yield return null; }
			if ( _actor != null ) {_actor.Actor_Info.Hiden();}
			// The player's info is hidden after every row, whoever spoke, so a panel opened by an
			// id-0 row never carries over into the next row.
			TPlayer.Instance.Actor_Info.Hiden();
		}

		// 会話終了
		_ins.Hiden(true);
		// Runs after the loop ends, so the player's info is hidden even when the array has no
		// rows.
		TPlayer.Instance.Actor_Info.Hiden();
	}

	// -------------------------------------------- Map46 Actor4 ==
	private IEnumerator OnCoroutine_Map46_Actor4() {
		// 作業ファイル
		TText_Plane _ins = TText_Plane.Instance;
		// Same loop as the Actor3 coroutine; only the fixed first argument to Display_Actor_Text
		// differs (4 instead of 3).
		int[,] _ary = new int[,] {{4,1}};		// 喋る順番	
		TActor _actor = null;					// 喋る人

		// 会話開始
		int _cc = _ary.GetLength(0);
		for( int i = 0; i < _cc; i++ ) {
			int _actor_id = _ary[i, 0];
			int _message_no = _ary[i, 1];
			if ( _actor_id == 0 ) {
				// プレイヤー
				_actor = null;
				TPlayer.Instance.Actor_Info.Display_Talk_Info();
			} else {
				_actor = TActors.Instance.Get_Actor( _actor_id );
				if ( _actor != null ) {_actor.Actor_Info.Display_Talk_Info();}
			}

			_ins.Display_Actor_Text(4, _message_no, TGameData.Instance.Player_Name);

			// メッセージ終了迄まち
			while( _ins.Wait_Text_Flag ) { yield return null; }
			if ( _actor != null ) {_actor.Actor_Info.Hiden();}
			TPlayer.Instance.Actor_Info.Hiden();
		}

		// 会話終了
		_ins.Hiden(true);
		TPlayer.Instance.Actor_Info.Hiden();
	}

	// ------------------------------------------- Map47 Talk ==
	public void Disp_Map47_Talk() {
		// Any FActor.Id without a case, such as 5, falls through the switch and nothing starts.
		switch( FActor.Id ) {
		case 1:		// 看板
			StartCoroutine( OnCoroutine_Disp_Event1() );
			break;

		case 2:		// 会話・武器屋
		case 3:		// 会話・ロッシ
		case 4:		// 会話・クルド
			{
				// 会話情報作成
				int[,] _ary = new int[,] { {FActor.Id,1} };
				// Ids 2 to 4 share one path: the actor says its own message 1.
				StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary ) );
			}
			break;
		}
	}

	// -------------------------------------- Map48 Talk ==
	public void Disp_Map48_Talk() {
		// Several ids here pick between message 1 and 2 by event flag 4, and ids 9 to 12 open
		// shops instead of talking.
		switch( FActor.Id ) {
		case 1:		// おじさん
			{
				// 会話情報作成
				int[,] _ary = new int[,] { {FActor.Id,1} };
				StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary ) );
			}
			break;

		case 2:		// 酒場の人
			{
				// 会話情報作成
				int[,] _ary = new int[,] { {FActor.Id,1} };
				// Only a flag value of exactly 1 switches to message 2; any other value, including
				// 0 or -1, keeps message 1.
				if ( TGameData.Instance.Get_Events_Flag(4) == 1 ) { _ary = new int[,] { {FActor.Id,2} }; }
				StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary ) );
			}
			break;

		case 3:		// 戻り人
			{
				// 会話情報作成
				int[,] _ary = new int[,] { {FActor.Id,1} };
				StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary ) );
			}
			break;

		case 4:		// 武器屋
		case 5:		// 酒場のマスター
		case 6:		// ニコス
			{
				// 会話情報作成
				int[,] _ary = new int[,] { {FActor.Id,1} };
				if ( TGameData.Instance.Get_Events_Flag(4) == 1 ) { _ary = new int[,] { {FActor.Id,2} }; }
				StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary ) );
			}
			break;

		case 7:		// リゼ
			// The checks run in order: spouse 1 first, then event flag 3 at or below 0 starts
			// event 3, and only after that comes the flag-4 talk.
			if ( TGameData.Instance.Is_Spouse(1) ) {
				// 夫婦の場合は会話
				StartCoroutine( OnCoroutine_Map48_Actor7() );

			} else if ( TGameData.Instance.Get_Events_Flag(3) <= 0 ) {
				// 嫁入前はイベント
				StartCoroutine( OnCoroutine_Disp_Event3() );

			} else {
				// 結婚後は会話
				// 会話情報作成
				int[,] _ary;
				if ( TGameData.Instance.Get_Events_Flag(4) == 1 ) {
					_ary = new int[,] { {FActor.Id,4} };
				} else {
					// With flag 4 not equal to 1, the four rows play messages 5, 6, 7 and 8 in
					// turn from the same speaker.
					_ary = new int[,] { {FActor.Id,5}, {FActor.Id,6}, {FActor.Id,7}, {FActor.Id,8} };
				}
				StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary ) );
			}
			break;

		case 8:		// リシェ
			{
				// 会話情報作成
				int[,] _ary = new int[,] { {FActor.Id,2} };
				// This case is the reverse of the others: message 2 by default, and message 1 when
				// flag 4 equals 1.
				if ( TGameData.Instance.Get_Events_Flag(4) == 1 ) { _ary = new int[,] { {FActor.Id,1} }; }
				StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary ) );
			}
			break;

		case 9:		// 道具屋
		case 10:	// 武器屋
		case 11:	// ホテル
		case 12:	// レコード
			// The inner switch repeats the outer ids and maps each to its shop coroutine: 9 item,
			// 10 arms, 11 hotel, 12 record.
			switch( FActor.Id ) {
			case 9:		// 道具屋
				StartCoroutine( OnCoroutine_Item_Shop() );
				break;
			case 10:	// 武器屋
				StartCoroutine( OnCoroutine_Arms_Shop() );
				break;
			case 11:	// ホテル
				StartCoroutine( OnCoroutine_Hotel_Shop() );
				break;
			case 12:	// レコード
				StartCoroutine( OnCoroutine_Record_Shop() );
				break;
			}
			break;
		}
	}

	// ------------------------------------ Map48 Actor7 ==
	private IEnumerator OnCoroutine_Map48_Actor7() {
		// 音楽
		THelper.PlayMusic( "bgm/AKM026", 0.5f, 0.5f, true );

		// 作業ファイル
		TText_Plane _ins = TText_Plane.Instance;

		// メッセージ表示
		FActor.Actor_Info.Display_Talk_Info();
		// No player name is passed here, unlike the talk loops.
		_ins.Display_Actor_Text( 7, 2 );

		// 会話終了迄まち
		while( _ins.Check_Disp_Text_End ) { yield return null; }

		// 宿屋に泊まる?
		THelper.PlaySound( Talk_Menu_AudioClip );
		// The menu holds two strings; Talk_Menu_Ans 0 means the first one was chosen, and any
		// other answer skips straight to the closing hide.
		string[] _strs = new string[] { TText_Datas.Instance.Get_Menu_Text(73), TText_Datas.Instance.Get_Menu_Text(49) };
		_ins.Display_Talk_Menu( 0, _strs );		// はい,いいえ
		while( _ins.Wait_Talk_Menu ) { yield return null; }

		// メニュー選択状態で分岐
		if ( _ins.Talk_Menu_Ans == 0 ) {
			// 宿に泊まる

			// SE再生
			THelper.PlaySound( Hotel_AudioClip );
		
			// 部屋を表示
			TText_Anime_Image.Instance.Show( TText_Anime_Image.TType.Hotel );
			// SE終了迄まち
			yield return new WaitForSeconds(1.25f);

			// マスク開始
			TCircle_Mask.Instance.FaderIn( TPlayer.Instance.transform.position, 0.5f );

			// 回復中
			yield return new WaitForSeconds(1.0f);

			// マスク解除
			TGameData _g = TGameData.Instance;
			// HP and MP are restored only after 1.25 s plus another 1.0 s with the fade-in
			// started, about 2.25 s in all, so the change happens while the screen is masked.
			_g.HP = _g.Max_HP;
			_g.MP = _g.Max_MP;
			// Item 5's count is set with the value 10 along with the restore; the Map52 version of
			// this stay has no such call.
			_g.Set_Item_CC( 5, 10 );		// 食事
			TCircle_Mask.Instance.FaderOut( TPlayer.Instance.transform.position, 0.5f, true );

			// ピクチャ表示
			// おはよう
			_ins.Display_Picture( 11, 1.0f );
			// The morning text is shown over the picture, and the picture stays up until the text
			// wait below ends.
			_ins.Display_Actor_Text( 7, 3 );

			// 表示状態更新
			TStatus_Plane.Instance.Update_HP();
			// The status plane is refreshed only after HP and MP have been changed, so it shows
			// the restored values.
			TStatus_Plane.Instance.Update_MP();

			// 会話終了迄まち
			while( _ins.Wait_Text_Flag ) { yield return null; }

			// The picture is removed only after the text has finished.
			_ins.Hiden_Picture();
		}

		// 会話終了
		_ins.Hiden(true);
		// Hides FActor's info, which was shown at the start whether or not the stay was chosen.
		FActor.Actor_Info.Hiden();
	}

	// -------------------------------------- Map49 Talk ==
	public void Disp_Map49_Talk() {
		// Ids 3 and 4 share a single message, id 2 depends on event flags 6 and 7, and other ids
		// do nothing.
		switch( FActor.Id ) {
		case 1:		// リオ
			{
				// 会話情報作成
				int[,] _ary = new int[,] { {FActor.Id,1}, {FActor.Id,2}, {FActor.Id,3} };
				StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary ) );
			}
			break;

		case 2:		// リシェ
			// While flag 6 is at or below 0 the event runs instead of the talk.
			if ( TGameData.Instance.Get_Events_Flag(6) <= 0 ) {
				// 第１イベント
				StartCoroutine( OnCoroutine_Disp_Event6() );

			} else {
				// 会話情報作成
				int[,] _ary = new int[,] { {FActor.Id,1} };
				// Only a flag-7 value of -1 keeps message 1; 0, 1 or any other value gives message
				// 2.
				if ( TGameData.Instance.Get_Events_Flag(7) != -1 ) {
					_ary = new int[,] { {FActor.Id,2} };
				}
				StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary ) );
			}
			break;

		case 3:		// ニコス
		case 4:		// クルド
			{
				// 会話情報作成
				int[,] _ary = new int[,] { {FActor.Id,1} };
				StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary ) );
			}
			break;
		}
	}

	// ------------------------------------------ Map5 Talk ==
	public void Disp_Map5_Talk() {
		switch( FActor.Id ) {
		// Event 44 runs only when flag 44 is exactly -1 and items 14, 15 and 16 each have a count
		// above 0; if any one is missing, the normal talk plays.
		case 1:		// アイザック
			// 第１イベント>オウガクリスタル最終チェック
			if ( TGameData.Instance.Get_Events_Flag(44) == -1 &&
				 TGameData.Instance.Get_Item_CC(14) > 0 &&
				 TGameData.Instance.Get_Item_CC(15) > 0 &&
				 TGameData.Instance.Get_Item_CC(16) > 0 ) {
				// 第１イベント
				StartCoroutine( OnCoroutine_Disp_Event44() );

			} else {
				// 通常会話
				StartCoroutine( OnCoroutine_Map5_Actor1() );
			}
			break;

		case 2:		// ステラ
			StartCoroutine( OnCoroutine_Map5_Actor2() );
			break;
		}
	}

	// -------------------------------------- Map5 Actor1 ==
	private IEnumerator OnCoroutine_Map5_Actor1() {
		// 作業ファイル
		TText_Plane _ins = TText_Plane.Instance;
		int[,] _ary;
		// Flag 44 at 0 or above gives the single message 6; any negative value plays messages 1 to
		// 5, so a -1 flag with an item missing gets the five-line talk.
		if ( TGameData.Instance.Get_Events_Flag(44) >= 0 ) {
			// 解住後
			_ary = new int[,] {{1,6}};		// 喋る順番	
		} else {
			_ary = new int[,] {{1,1},{1,2},{1,3},{1,4},{1,5}};			// 喋る順番	
		}
		TActor _actor = null;					// 喋る人

		// 会話開始
		int _cc = _ary.GetLength(0);
		for( int i = 0; i < _cc; i++ ) {
			int _actor_id = _ary[i, 0];
			int _message_no = _ary[i, 1];
			if ( _actor_id == 0 ) {
				// プレイヤー
				_actor = null;
				TPlayer.Instance.Actor_Info.Display_Talk_Info();
			} else {
				_actor = TActors.Instance.Get_Actor( _actor_id );
				if ( _actor != null ) {_actor.Actor_Info.Display_Talk_Info();}
			}

			// Fixed first argument 1 matches actor 1 in every row of either array.
			_ins.Display_Actor_Text(1, _message_no, TGameData.Instance.Player_Name);

			// メッセージ終了迄まち
			while( _ins.Wait_Text_Flag ) { yield return null; }
			if ( _actor != null ) {_actor.Actor_Info.Hiden();}
			TPlayer.Instance.Actor_Info.Hiden();
		}

		// 会話終了
		_ins.Hiden(true);
		TPlayer.Instance.Actor_Info.Hiden();
	}

	// -------------------------------------- Map5 Actor2 ==
	private IEnumerator OnCoroutine_Map5_Actor2() {
		// 作業ファイル
		TText_Plane _ins = TText_Plane.Instance;
		int[,] _ary;
		// Flag 40 must be strictly above 0 for message 3; 0 or below plays messages 1 and 2.
		if ( TGameData.Instance.Get_Events_Flag(40) > 0 ) {
			// 解住後
			_ary = new int[,] {{2,3}};		// 喋る順番	
		} else {
			_ary = new int[,] {{2,1},{2,2}};			// 喋る順番	
		}
		TActor _actor = null;					// 喋る人

		// 会話開始
		int _cc = _ary.GetLength(0);
		for( int i = 0; i < _cc; i++ ) {
			int _actor_id = _ary[i, 0];
			int _message_no = _ary[i, 1];
			if ( _actor_id == 0 ) {
				// プレイヤー
				_actor = null;
				TPlayer.Instance.Actor_Info.Display_Talk_Info();
			} else {
				_actor = TActors.Instance.Get_Actor( _actor_id );
				if ( _actor != null ) {_actor.Actor_Info.Display_Talk_Info();}
			}

			_ins.Display_Actor_Text(2, _message_no, TGameData.Instance.Player_Name);

			// メッセージ終了迄まち
			while( _ins.Wait_Text_Flag ) { yield return null; }
			if ( _actor != null ) {_actor.Actor_Info.Hiden();}
			TPlayer.Instance.Actor_Info.Hiden();
		}

		// 会話終了
		_ins.Hiden(true);
		TPlayer.Instance.Actor_Info.Hiden();
	}

	// ------------------------------------------- Map50 Talk ==
	public void Disp_Map50_Talk() {
		// Event flag 13 equal to 1 changes what every talker here says; id 6 has its own
		// coroutine.
		switch( FActor.Id ) {
		case 1:		// 王様
			{
				// 会話情報作成
				int[,] _ary = new int[,] { {FActor.Id,1} };
				// With flag 13 equal to 1 the king plays three messages, 2, 3 and 4, instead of
				// message 1.
				if ( TGameData.Instance.Get_Events_Flag(13) == 1 ) {
					_ary = new int[,] { {FActor.Id,2}, {FActor.Id,3}, {FActor.Id,4} };
				}
				StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary ) );
			}
			break;

		case 2:		// アズラエル
		case 3:		// 会話・戦士
		case 4:		// 会話・賢者
			{
				// 会話情報作成
				int[,] _ary = new int[,] { {FActor.Id,1} };
				if ( TGameData.Instance.Get_Events_Flag(13) == 1 ) { _ary = new int[,] { {FActor.Id,2} }; }
				StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary ) );
			}
			break;

		case 5:		// 会話・バトラー
			{
				// 会話情報作成
				int[,] _ary = new int[,] { {FActor.Id,1} };
				// Flag 13 equal to 1 gives two rows here, messages 2 then 3.
				if ( TGameData.Instance.Get_Events_Flag(13) == 1 ) { _ary = new int[,] { {FActor.Id,2}, {FActor.Id,3} }; }
				StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary ) );
			}
			break;

		case 6:		// リド
			StartCoroutine( OnCoroutine_Map50_Actor6() );
			break;

		// Id 7 has a case but starts nothing.
		case 7:		// ボート
			break;
		}
	}

	// ---------------------------------------- Map50 Actor6 ==
	private IEnumerator OnCoroutine_Map50_Actor6() {
		// 作業ファイル
		TText_Plane _ins = TText_Plane.Instance;

		// 第２イベント後?
		if ( TGameData.Instance.Get_Events_Flag(13) == 1 ) {
			// メッセージ表示
			FActor.Actor_Info.Display_Talk_Info();
			// Reached only when flag 13 equals 1; otherwise the else branch below handles the
			// talk.
			_ins.Display_Actor_Text( 6, 6 );

			// 会話終了迄まち
			while( _ins.Check_Disp_Text_End ) { yield return null; }

			// SE再生
			THelper.PlaySound( Talk_Menu_AudioClip );

			// 乗る?
			string[] _strs = new string[] { TText_Datas.Instance.Get_Menu_Text(54), TText_Datas.Instance.Get_Menu_Text(45) };
			// Answer 0 is the first string; any other answer skips the move and goes straight to
			// the hide.
			_ins.Display_Talk_Menu( 0, _strs );		// あるきで!,はい
			while( _ins.Wait_Talk_Menu ) { yield return null; }

			// メニュー選択状態で分岐
			if ( _ins.Talk_Menu_Ans == 0 ) {
				// 断る
				_ins.Display_Actor_Text( 6, 7, TGameData.Instance.Player_Name );
				// 会話終了迄まち
				while( _ins.Wait_Text_Flag ) { yield return null; }

				// Because answer 0 was taken, the Hiden call below receives false on this path and
				// true when the other choice was made.
				Instance. OnRpg_Boat_MoveTo( 0 );
			}

			// 会話終了
			_ins.Hiden( _ins.Talk_Menu_Ans != 0 );
			FActor.Actor_Info.Hiden();

		} else {
			// 第１貸切イベント?
			if ( TGameData.Instance.Get_Events_Flag(12) == 0 ) {
				// 貸し切りイベント
				int[,] _ary = new int[,] {{6,1}, {0,2}, {6,3}, {0,4}, {6,5}};

				// 喋る順番	
				TActor _actor = null;					// 喋る人

				// 会話開始
				int _cc = _ary.GetLength(0);
				// Rows alternate between actor 6 and the player (id 0): for {0,2} _actor is
				// cleared and the player's info shows while message 2 displays. After the loop
				// flag 12 is set to -1, so later talks fail the == 0 test and show only message 1.
				for( int i = 0; i < _cc; i++ ) {
					int _actor_id = _ary[i, 0];
					int _message_no = _ary[i, 1];
					if ( _actor_id == 0 ) {
						// プレイヤー
						_actor = null;
						TPlayer.Instance.Actor_Info.Display_Talk_Info();
					} else {
						_actor = TActors.Instance.Get_Actor( _actor_id );
						if ( _actor != null ) {_actor.Actor_Info.Display_Talk_Info();}
					}

					_ins.Display_Actor_Text(6, _message_no, TGameData.Instance.Player_Name);

					// メッセージ終了迄まち
					while( _ins.Wait_Text_Flag ) { yield return null; }
					if ( _actor != null ) {_actor.Actor_Info.Hiden();}
					TPlayer.Instance.Actor_Info.Hiden();
				}

				// 貸切イベント終了
				TGameData.Instance.Set_Events_Flag( 12, -1 );

			} else {
				// フリップして会話終わり
				_ins.Display_Actor_Text( 6, 1 );
				// 会話終了迄まち
				while( _ins.Wait_Text_Flag ) { yield return null; }
			}

			// 会話終了
			_ins.Hiden(true);
			// Both branches of the flag-12 test end here with the plane and FActor's info hidden.
			FActor.Actor_Info.Hiden();
		}
	}

	// ------------------------------------------ Map51 Talk ==
	public void Disp_Map51_Talk() {
		// Ids with no case, such as 7, 8, 18 and 21, start nothing; id 9 is the only one with its
		// own coroutine.
		switch( FActor.Id ) {
		case 1:		// ロッシ
		case 2:		// クルド
		case 3:		// ニコス
		case 4:		// リシェ
		case 5:		// リゼ
		case 6:		// リオ
			{
				// 会話情報作成
				int[,] _ary = new int[,] { {FActor.Id,1} };
				StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary ) );
			}
			break;

		case 9:		// リオ
			StartCoroutine( OnCoroutine_Map51_Actor9() );
			break;

		case 10:	// リゼ
		case 11:	// リシェ
		case 12:	// クルド
		case 13:	// ニコス
		case 14:	// ロッシ
		case 15:	// ロッシ
		case 16:	// ロッシ
		case 17:	// ロッシ
		case 19:	// ロッシ
		case 20:	// ロッシ
			{
				// 会話情報作成
				int[,] _ary = new int[,] { {FActor.Id,1} };
				StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary ) );
			}
			break;

		case 22:	// ロッシ
		case 23:	// ロッシ
		case 24:	// ロッシ
		case 25:	// ロッシ
		case 26:	// ロッシ
		case 27:	// ロッシ
		case 28:	// ロッシ
		case 29:	// ロッシ
		case 30:	// ロッシ
		case 31:	// ロッシ
		case 32:	// ロッシ
		case 33:	// ロッシ
		case 34:	// ロッシ
		case 35:	// ロッシ
		case 36:	// ロッシ
			{
				// 会話情報作成
				int[,] _ary = new int[,] { {FActor.Id,1} };
				StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary ) );
			}
			break;
		}
	}

	// ------------------------------------- Map51 Actor9 ==
	private IEnumerator OnCoroutine_Map51_Actor9() {
		// 作業ファイル
		TText_Plane _ins = TText_Plane.Instance;

		// メッセージ表示
		FActor.Actor_Info.Display_Talk_Info();
		// The menu waits until Check_Disp_Text_End clears rather than on Wait_Text_Flag.
		_ins.Display_Actor_Text( 9, 1 );

		// 会話終了迄まち
		while( _ins.Check_Disp_Text_End ) { yield return null; }

		// SE再生
		THelper.PlaySound( Talk_Menu_AudioClip );

		// 乗船?
		string[] _strs = new string[] { TText_Datas.Instance.Get_Menu_Text(54), TText_Datas.Instance.Get_Menu_Text(45) };
		// Answer 0 is the first string and is the only one that checks gold.
		_ins.Display_Talk_Menu( 0, _strs );		// あるきで!,はい
		while( _ins.Wait_Talk_Menu ) { yield return null; }

		// メニュー選択状態で分岐
		if ( _ins.Talk_Menu_Ans == 0 ) {
			// At least 50 gold is needed: with 49 the refusal text shows and nothing is taken;
			// with 50 or more, 50 is taken after the text and the gold display is refreshed.
			if ( TGameData.Instance.Gold < 50 ) {
				// お金なし
				_ins.Display_Actor_Text( 9, 3 );
				// 会話終了迄まち
				while( _ins.Wait_Text_Flag ) { yield return null; }
				_ins.Hiden( true );
			} else {
				// そのまま言う
				_ins.Display_Actor_Text( 9, 2, TGameData.Instance.Player_Name );
				// 会話終了迄まち
				while( _ins.Wait_Text_Flag ) { yield return null; }

				// お金を減らす
				TGameData.Instance.Gold -= 50;
				// The refresh follows the subtraction so the display shows the new amount.
				TStatus_Plane.Instance.Update_Gold();

				// 船移動
				Instance. OnRpg_Boat_MoveTo( 2 );

				// 会話終了
				_ins.Hiden(false);
			}
		} else {
			// 会話終了
			_ins.Hiden(true);
		}

		// 会話終了
		FActor.Actor_Info.Hiden();
	}

	// ------------------------------------------ Map52 Talk ==
	public void Disp_Map52_Talk() {
		// Ids 1 to 6 each say message 1; id 7 decides between an inn stay and a two-line talk by
		// spouse state.
		switch( FActor.Id ) {
		case 1:		// ロッシ
		case 2:		// クルド
		case 3:		// ニコス
		case 4:		// リシェ
		case 5:		// リゼ
		case 6:		// リオ
			{
				// 会話情報作成
				int[,] _ary = new int[,] { {FActor.Id,1} };
				StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary ) );
			}
			break;

		case 7:		// レフィア
			StartCoroutine( OnCoroutine_Map52_Actor7() );
			break;
		}
	}

	// -------------------------------------- Map52 Actor7 ==
	private IEnumerator OnCoroutine_Map52_Actor7() {
		// 作業ファイル
		TText_Plane _ins = TText_Plane.Instance;

		// Declared outside the branches; only the talk branch assigns it.
		TActor _actor = null;					// 喋る人
		// Spouse 5 gets the inn menu; anyone else gets the two-line talk.
		if ( TGameData.Instance.Is_Spouse(5) ) {
			// 音楽
			THelper.PlayMusic( "bgm/AKM026", 0.5f, 0.5f, true );

			// 宿屋に泊まる?
			_ins.Display_Actor_Text( 7, 3 );

			// 会話終了迄まち
			while( _ins.Check_Disp_Text_End ) { yield return null; }

			// SE再生
			THelper.PlaySound( Talk_Menu_AudioClip );

			// 宿屋に泊まる?
			string[] _strs = new string[] { TText_Datas.Instance.Get_Menu_Text(73), TText_Datas.Instance.Get_Menu_Text(49) };
			_ins.Display_Talk_Menu( 0, _strs );		// はい,いいえ
			while( _ins.Wait_Talk_Menu ) { yield return null; }

			// メニュー選択状態で分岐
			if ( _ins.Talk_Menu_Ans == 0 ) {
				// 宿に泊まる

				// SE再生
				THelper.PlaySound( Hotel_AudioClip );
			
				// 部屋を表示
				TText_Anime_Image.Instance.Show( TText_Anime_Image.TType.Hotel );
				// SE終了迄まち
				yield return new WaitForSeconds(1.25f);

				// マスク開始
				TCircle_Mask.Instance.FaderIn( TPlayer.Instance.transform.position, 0.5f );

				// 回復中
				yield return new WaitForSeconds(1.0f);

				// マスク解除
				TGameData _g = TGameData.Instance;
				// Same restore as the Map48 stay but without the item update, and with picture 24.
				_g.HP = _g.Max_HP;
				_g.MP = _g.Max_MP;
				TCircle_Mask.Instance.FaderOut( TPlayer.Instance.transform.position, 0.5f, true );

				// ピクチャ表示
				// おはよう
				_ins.Display_Picture( 24, 1.0f );
				// Messages 4 and 5 play one after the other while the picture stays up.
				_ins.Display_Actor_Text( 7, 4, TGameData.Instance.Player_Name );

				// 表示状態更新
				TStatus_Plane.Instance.Update_HP();
				TStatus_Plane.Instance.Update_MP();

				// 会話終了迄まち
				while( _ins.Wait_Text_Flag ) { yield return null; }

				_ins.Display_Actor_Text( 7, 5, TGameData.Instance.Player_Name );

				// 会話終了迄まち
				while( _ins.Wait_Text_Flag ) { yield return null; }

				// The picture is removed only after both messages.
				_ins.Hiden_Picture();
			}

		} else {
			// 会話配列
			int[,] _ary = new int[,] { {7,1}, {7,2} };		// 会話情報

			// 喋る順番	
			int _cc = _ary.GetLength(0);
			// Both rows come from actor 7, messages 1 then 2.
			for( int i = 0; i < _cc; i++ ) {
				int _actor_id = _ary[i, 0];
				int _message_no = _ary[i, 1];
				if ( _actor_id == 0 ) {
					// プレイヤー
					_actor = null;
					TPlayer.Instance.Actor_Info.Display_Talk_Info();
				} else {
					_actor = TActors.Instance.Get_Actor( _actor_id );
				if ( _actor != null ) {_actor.Actor_Info.Display_Talk_Info();}
				}

				_ins.Display_Actor_Text(7, _message_no, TGameData.Instance.Player_Name);

				// メッセージ終了迄まち
				while( _ins.Wait_Text_Flag ) { yield return null; }
				if ( _actor != null ) {_actor.Actor_Info.Hiden();}
				TPlayer.Instance.Actor_Info.Hiden();
			}
		}

		// 会話終了
		_ins.Hiden(true);
		// Both branches end here, hiding the player's info.
		TPlayer.Instance.Actor_Info.Hiden();
	}

	// ---------------------------------------------- Map6 Talk ==
	public void Disp_Map6_Talk() {
		// Ids 1 to 7 talk with fixed arrays, id 8 depends on event flag 8, and ids 9 to 12 open
		// shops.
		switch( FActor.Id ) {
		case 1:		// リゼ
			{
				// 会話情報作成
				int[,] _ary = new int[,] { {FActor.Id,1}, {FActor.Id,2}, {FActor.Id,3} };
				StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary ) );
			}
			break;

		case 2:		// ニコス
		case 3:		// クルド
			{
				// 会話情報作成
				int[,] _ary = new int[,] { {FActor.Id,1}, {FActor.Id,2} };
				StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary ) );
			}
			break;

		case 4:		// リシェ
		case 5:		// リオ
		case 6:		// リド
			{
				// 会話情報作成
				int[,] _ary = new int[,] { {FActor.Id,1} };
				StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary ) );
			}
			break;

		case 7:		// ロッシ
			{
				// 会話情報作成
				int[,] _ary = new int[,] { {FActor.Id,1}, {FActor.Id,2} };
				StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary ) );
			}
			break;

		// Flag 8 at 0 or above means the talk with messages 1 and 2; a negative value runs event
		// 8.
		case 8:		// ロッシ
			// 第８イベント
			if ( TGameData.Instance.Get_Events_Flag(8) >= 0 ) {
				// 武器渡した後は会話のみ
				int[,] _ary = new int[,] { {FActor.Id,1}, {FActor.Id,2} };
				StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary ) );
			} else {
				// 第８イベント
				StartCoroutine( OnCoroutine_Disp_Event8() );
			}
			break;

		case 9:		// 宿屋
		case 10:	// 武器屋
		case 11:	// レコード
		case 12:	// 道具屋
			// The id-to-shop mapping differs from Map48: 9 hotel, 10 arms, 11 record, 12 item.
			switch( FActor.Id ) {
			case 9:		// ホテル
				StartCoroutine( OnCoroutine_Hotel_Shop() );
				break;
			case 10:	// 武器屋
				StartCoroutine( OnCoroutine_Arms_Shop() );
				break;
			case 11:	// レコード
				StartCoroutine( OnCoroutine_Record_Shop() );
				break;
			case 12:	// 道具屋
				StartCoroutine( OnCoroutine_Item_Shop() );
				break;
			}
			break;
		}
	}

	// ---------------------------------------------- Map7 Talk ==
	public void Disp_Map7_Talk() {
		// Only id 1 is handled on this map; it plays messages 1, 2 and 3 in order.
		switch( FActor.Id ) {
		case 1:		// リゼ
			{
				// 会話情報作成
				int[,] _ary = new int[,] { {FActor.Id,1}, {FActor.Id,2}, {FActor.Id,3} };
				StartCoroutine( OnCoroutine_Disp_Actor_Talk( FActor.Id, _ary ) );
			}
			break;
		}
	}
}
