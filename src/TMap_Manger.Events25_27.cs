/*
 * Three coroutines play story events 25, 26 and 27. Each walks a table of {actor id, message
 * number} rows in order: id 0 shows event text with the player's talk marker, positive ids use the
 * actor fetched from TActors, and negative ids run scripted steps such as map changes, tile edits,
 * effects, movement or a battle. Every step blocks on a shared flag (Wait_Text_Flag,
 * Wait_MoveTo_End or Wait_Combat_End) before the next row runs. On finishing, each coroutine
 * writes TGameData event flags: it marks its own event with 1, where it does so, and sets the next
 * event to -1. Event 26 quits before that if the battle's Win_Status is negative.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using SimpleJSON;
using MarchingBytes;

/// <summary>
/// TMap_Manger
/// </summary>
public partial class TMap_Manger : MonoBehaviour
{

	// 着火
	IEnumerator OnCoroutine_Disp_Event25()
	{

		// Display_Event_Text receives this number together with each row's message number.
		int _eventno = 25;
		TText_Plane _ins = TText_Plane.Instance;
		TActor _actor = null;

		// A row of -99 with 0 hides the picture, and -99 with n shows picture n. For example,
		// {9,2} shows message 2 of event 25 with actor 9's talk marker, and {-3,0} runs the tile
		// step.
		int[,] _ary = new int[,] {
			{   9 , 0  } ,  {  -9 , 0  } ,  {   0 , 1  } ,  {   9 , 2  } ,  {   9 , 3  } , 
			{   0 , 4  } ,  {   9 , 5  } ,  {   0 , 6  } ,  {   9 , 7  } ,  {   9 , 8  } , 
			{   0 , 9  } ,  {   9 , 10 } ,  {  -1 , 0  } ,  { -99 , 26 } ,  {   1 , 11 } , 

			{ -99 , 0  } ,  {   1 , 12 } ,  {  -2 , 0  } ,  {  -3 , 0  } ,  { -99 , 27 } , 
			{   0 , 13 } ,  { -99 , 0  } ,  {  -4 , 0  } ,  {   0 , 14 } ,  {   1 , 15 } , 
			{   0 , 16 } ,  {   0 , 17 } ,  { -99 , 29 } ,  {   1 , 18 } ,  { -99 , 0  } , 

			{  -5 , 0  } ,  {   1 , 19 } ,  {   1 , 30 } ,  {  -6 , 0  } ,  {   2 , 28 } , 
			{  -7 , 0  } ,  { -99 , 28 } ,  {   2 , 29 } ,  { -99 , 0  } ,  {   2 , 20 } , 
			{   2 , 21 } ,  {   2 , 22 } ,  {   0 , 23 } ,  {   1 , 24 } ,  {   1 , 25 } , 
			{   2 , 26 } , 
			{  -8 , 0  } ,  {   0 , 27 } , 




		} ; int _cc = _ary.GetLength( 0 );
		for( int i = 0 ; i < _cc ; i++ )
		{
			int _actor_id   = _ary[i,0];
			int _message_no = _ary[i,1];
			
			// 画像表示
			if( _actor_id == -99 ){
				// Hiding the picture does not wait, so the next row runs in the same frame.
				if( _message_no == 0 ){
					_ins.Hiden_Picture();
				
				}else{
					// The loop does not go on until TText_Plane clears Wait_Text_Flag.
					_ins.Display_Picture( _message_no, 1f );
					while( _ins.Wait_Text_Flag ){
						yield return null;	
					}

				}
			
			// 放浪者
			}else if( _actor_id == -9 ){
				// The player walks to FMapArea's position, and the loop holds until that move
				// ends.
				_ins.Hiden_Text();
				TPlayer.Instance.Actor_Info.Display_Exclamation_Info();
				
				TPlayer.Instance.MoveTo_Position( FMapArea.gameObject.transform.position , 0 );
				while( TPlayer.Instance.Wait_MoveTo_End ){
					yield return null;
				}
			
			// 転移
			}else if( _actor_id == -1 ){
				// The mask fades in around a point 1.28 units above the player, and the 2 s wait
				// covers the 1 s fade before the map is rebuilt as map 25.
				_ins.Hiden_Text();
				TControl_Plane.Instance.Hiden();

				TCircle_Mask.Instance.FaderIn( TPlayer.Instance.Position + new Vector3(0f,1.28f,0f) , 1f );
				yield return new WaitForSeconds(2f);
				
				TGameData.Instance.MapNo = 25;
				this.Builder_Map();

				// Actor 1 is read after Builder_Map, so the player is placed 0.32 units left of
				// that actor as it stands after the rebuild.
				_actor = TActors.Instance.Get_Actor(1);
				TPlayer.Instance.Position = _actor.transform.position + new Vector3( -0.32f , 0f , 0f );
				PlayBgm( 0.5f );
				// The argument is true only on map 0; here MapNo is 25, so it is false.
				TPlayer.Instance.Init( (int)TGameData.Instance.MapNo == 0 );
				TPlayer.Instance.RpgDir = 4 ;
				
				// The control plane is hidden again after Player.Init, and the camera is
				// re-targeted before the mask fades out.
				TControl_Plane.Instance.Hiden();
				TCameraFollow.Instance.Init();
				TCameraFollow.Instance.Target = TPlayer.Instance.gameObject;	


				TStatus_Plane.Instance.Show();
				TCircle_Mask.Instance.FaderOut( TPlayer.Instance.Position + new Vector3(0f,1.28f,0f) , 1f , true );

				TMapName.Instance.Show( Map_Data.Name );
				yield return new WaitForSeconds(1f);

			// プレイヤー再帰
			}else if( _actor_id == -2 ){
				_ins.Hiden_Text();
				TPlayer.Instance.MoveTo_Offset( new Vector3( 0f , -0.32f , 0f ) , 0 );
				while( TPlayer.Instance.Wait_MoveTo_End ){
					yield return null;
				}
			
			// タイル表示
			}else if( _actor_id == -3 ){
				_ins.Hiden_Text();
				// Sprite 233 goes onto a 3x3 block of cells (x 103–105, y 58–60), starting at the
				// centre (104,59) and then going round it.
				int _idx  = 233;
				int[,] _ary0 = new int[,] {
					{ 104 , 59 } , 
					{ 104 , 60 } , 
					{ 103 , 60 } , 
					{ 103 , 59 } , 
					{ 103 , 58 } , 
					{ 104 , 58 } , 
					{ 105 , 58 } , 
					{ 105 , 59 } , 
					{ 105 , 60 } , 
				} ;int _c1 = _ary0.GetLength( 0 );
				for( int j = 0 ; j < _c1 ; j++ )
				{
					int _x = _ary0[j,0];
					int _y = _ary0[j,1];
					 
					TMapCells.Instance.MapCell_Tbl[ _x + 0 , _y + 0 ].GetComponent<TMapCell>().SprNo = (int)_idx;
					// With its BoxCollider2D turned off, the changed cell no longer collides. The
					// 0.1 s wait per cell makes the nine cells take about 0.9 s.
					TMapCells.Instance.MapCell_Tbl[ _x + 0 , _y + 0 ].GetComponent<BoxCollider2D>().enabled = false;
					
					Disp_Map_FX( 20 , TMapCells.Instance.MapCell_Tbl[ _x + 0 , _y + 0 ].transform.position );
					yield return new WaitForSeconds(0.1f);

				}

			// 転移
			}else if( _actor_id == -4 ){
				// This is the same transition as -1, but it rebuilds map 24 instead of 25.
				_ins.Hiden_Text();
				TControl_Plane.Instance.Hiden();

				TCircle_Mask.Instance.FaderIn( TPlayer.Instance.Position + new Vector3(0f,1.28f,0f) , 1f );
				yield return new WaitForSeconds(2f);
				
				TGameData.Instance.MapNo = 24;
				this.Builder_Map();

				_actor = TActors.Instance.Get_Actor(1);
				TPlayer.Instance.Position = _actor.transform.position + new Vector3( -0.32f , 0f , 0f );
				PlayBgm( 0.5f );
				TPlayer.Instance.Init( (int)TGameData.Instance.MapNo == 0 );
				TPlayer.Instance.RpgDir = 4 ;
				
				TControl_Plane.Instance.Hiden();
				TCameraFollow.Instance.Init();
				TCameraFollow.Instance.Target = TPlayer.Instance.gameObject;	


				TStatus_Plane.Instance.Show();
				TCircle_Mask.Instance.FaderOut( TPlayer.Instance.Position + new Vector3(0f,1.28f,0f) , 1f , true );

				TMapName.Instance.Show( Map_Data.Name );
				yield return new WaitForSeconds(1f);
			// 着火
			}else if( _actor_id == -5 ){
				_ins.Hiden_Text();
				// Effect 9 plays on actor 1, its sprite becomes 4, and a 1 s pause follows.
				_actor = TActors.Instance.Get_Actor(1);
				Disp_Map_FX( 9, _actor.transform );
				_actor.SprNo = 4;
				yield return new WaitForSeconds(1f);

			// 老米登場
			}else if( _actor_id == -6 ){
				_ins.Hiden_Text();
				// Actor 2 is placed at a fixed world point and Init runs before the effect plays
				// on it.
				_actor = TActors.Instance.Get_Actor(2);
				_actor.transform.position = new Vector3( 32.96f , 21.36f );
				_actor.Init();
				Disp_Map_FX( 20 , _actor.transform );

			// 老米移動
			}else if( _actor_id == -7 ){
				_ins.Hiden_Text();
				_actor = TActors.Instance.Get_Actor(2);
				_actor.MoveTo( new Vector3( 0.96f , 0f ) );
				// The loop holds until actor 2's MoveTo has ended.
				while( _actor.Wait_MoveTo_End ){
					yield return null;
				}

			// 特殊テレポート
			}else if( _actor_id == -8 ){
				_ins.Hiden_Text();

				// Actors 3 to 6 appear one unit above the player at x offsets -0.96, -0.64, -0.32
				// and 0, since 0.32*(j-3) gives those for j = 0..3. They come 0.25 s apart, and
				// each is sent MoveTo (0,-0.32) with no wait for it to finish.
				Disp_Map_FX( 20 , TPlayer.Instance.Position + new Vector3( -0.96f , 1f , 0f ) );
				for( int j = 0 ; j < 4 ; j++ ){
					_actor = TActors.Instance.Get_Actor(3+j);
					_actor.transform.position = TPlayer.Instance.Position + new Vector3( 0.32f * (j-3), 1f, 0f );
					_actor.Init();
					yield return new WaitForSeconds(0.25f);
					_actor.MoveTo( new Vector3( 0f , -0.32f , 0 ) );
				}

				yield return new WaitForSeconds(2f);
				// Flag 25 is set to 1 here, before the fade-out to map 24 and before the
				// end-of-loop flag 26 write.
				TGameData.Instance.Set_Events_Flag( 25 , 1 );
				
				TControl_Plane.Instance.Hiden();
				
				TCircle_Mask.Instance.FaderIn( TPlayer.Instance.Position + new Vector3(0f,1.28f,0f) , 1f );
				yield return new WaitForSeconds(2f);
				
				TGameData.Instance.MapNo = 24;
				Builder_Map();

				// Here the player goes to fixed coordinates rather than being placed beside actor
				// 1.
				TPlayer.Instance.Position = new Vector3( 34.08f , 18.04f , 0f );
				
				PlayBgm( 0.5f );
				
				TPlayer.Instance.Init( (int)TGameData.Instance.MapNo == 0 );
				TPlayer.Instance.RpgDir = 4 ;
				
				TControl_Plane.Instance.Hiden();
				TCameraFollow.Instance.Init();
				TCameraFollow.Instance.Target = TPlayer.Instance.gameObject;	


				TStatus_Plane.Instance.Show();
				TCircle_Mask.Instance.FaderOut( TPlayer.Instance.Position + new Vector3(0f,1.28f,0f) , 1f , true );
				TMapName.Instance.Show( Map_Data.Name );
				yield return new WaitForSeconds(1f);
				

			
			// テキスト表示
			}else{
				// Shows the speaker's talk marker, waits for the text to finish, then hides both
				// the actor's marker and the player's. A null actor from Get_Actor is skipped.
				if( _actor_id == 0 ){
					_actor = null;
					TPlayer.Instance.Actor_Info.Display_Talk_Info();
				}else{
					_actor = TActors.Instance.Get_Actor(_actor_id);
					if( _actor != null ) _actor.Actor_Info.Display_Talk_Info();
				}
				_ins.Display_Event_Text( _eventno , _message_no , TGameData.Instance.Player_Name );
				while( _ins.Wait_Text_Flag ){
					yield return null;
				}
				if( _actor != null ) _actor.Actor_Info.Hiden();
				TPlayer.Instance.Actor_Info.Hiden();
				
			}
		}
		
		// The flag is written only after every row has run.
		TGameData.Instance.Set_Events_Flag( 26 , -1 );
		
		_ins.Hiden( true );
		TPlayer.Instance.Actor_Info.Hiden();

		
	}

	// 着火
	IEnumerator OnCoroutine_Disp_Event26()
	{
		// FMapArea is hidden before any row runs.
		FMapArea.Hiden();

		int _eventno = 26;
		TText_Plane _ins = TText_Plane.Instance;
		
		
		// Same row format as event 25, but with only three scripted ids: -1 move, -2 battle and -3
		// effect.
		int[,] _ary = new int[,] {
			{   0 , 0  } , 
			{  -1 , 0  } , 
			{   1 , 1  } , 
			{   1 , 2  } , 

			{   0 , 3  } , 
			{  -2 , 0  } , 
			{   1 , 4  } , 
			{   1 , 5  } , 
			{  -3 , 0  } , 
			{   0 , 6  } , 

		} ;  TActor _actor = null;
		int _cc = _ary.GetLength( 0 );
		for( int i = 0 ; i < _cc ; i++ )
		{
			int _actor_id   = _ary[i,0];
			int _message_no = _ary[i,1];
				
			// 移動処理
			if( _actor_id == -1 ){
				_ins.Hiden_Text();
				_actor = TActors.Instance.Get_Actor(1);
				// Actor 1 gets MoveTo (-0.64,0), and the loop holds until its move ends.
				_actor.MoveTo( new Vector3( -0.64f , 0 ) );
				while( _actor.Wait_MoveTo_End ){
					yield return null;	
				}

			// 戦闘開始
			}else if( _actor_id == -2 ){
				_ins.Hiden_Text();
				// The sound and the radial blur run first, and the 0.5 s wait comes before the
				// fight built from enemy group 38 is shown.
				THelper.PlaySound( this.CombatStart_AudioClip ) ;
				TCameraFilter.Instance.Show_Blur_Radial_Fast_In();
				yield return new WaitForSeconds(0.5f);
				

				TAdmin_Enemy _admin_enemy = TGameData.Instance.Get_Admin_Enemys( 38 ) ;
				
				TFights_Manger.Instance.Show(  
					12 ,
					_admin_enemy.Bgm_No , 
					_admin_enemy.Enemy_No_0 ,
					_admin_enemy.Enemy_No_1 ,
					_admin_enemy.Enemy_No_2 ,
					false, 
					true 
				);
				// The blur is cleared right after Show, and the loop then polls Wait_Combat_End
				// each frame.
				TCameraFilter.Instance.Show_Blur_Radial_Fast_Out();
				while( this.Wait_Combat_End() ){
					yield return null;	
				}
				// yield break ends the coroutine at once, so the later rows, the flag writes and
				// the hide calls are all skipped.
				if( TFights_Manger.Instance.Win_Status < 0 ){
					yield break;
				}

			// 着火
			}else if( _actor_id == -3 ){
				_ins.Hiden_Text();
				
				_actor = TActors.Instance.Get_Actor(1);
				// Effect 0 plays on actor 1, and after 1 s Die is called on it.
				Disp_Map_FX( 0 , _actor.transform );
				yield return new WaitForSeconds(1f);
				_actor.Die();
				
			// テキスト表示
			}else{
				if( _actor_id == 0 ){
					_actor = null;
					TPlayer.Instance.Actor_Info.Display_Talk_Info();
				}else{
					_actor = TActors.Instance.Get_Actor(_actor_id);
					if( _actor != null ) _actor.Actor_Info.Display_Talk_Info();
				}
				_ins.Display_Event_Text( _eventno , _message_no , TGameData.Instance.Player_Name );
				while( _ins.Wait_Text_Flag ){
					yield return null;
				}
				if( _actor != null ) _actor.Actor_Info.Hiden();
				TPlayer.Instance.Actor_Info.Hiden();
			}
			
		}


		// Event 26 is marked 1 and event 27 is set to -1, but only when every row has run.
		TGameData.Instance.Set_Events_Flag( 26 , 1 );
		TGameData.Instance.Set_Events_Flag( 27 , -1 );
				
		_ins.Hiden( true );
		TPlayer.Instance.Actor_Info.Hiden();

		
	}

	IEnumerator OnCoroutine_Disp_Event27()
	{
		int _eventno = 27;
		TText_Plane _ins = TText_Plane.Instance;
		

		// All rows are dialogue, switching between actor 10 and the player, so no scripted steps
		// are checked.
		int[,] _ary = new int[,] {
			{  10 , 0  } , 
			{   0 , 1  } , 
			{   0 , 2  } , 
			{  10 , 3  } , 
			{   0 , 4  } , 
			{  10 , 5  } , 
			{   0 , 6  } , 
			{  10 , 7  } , 
			{  10 , 8  } , 
			{  10 , 9  } , 
			{   0 , 10 } , 

		} ;  TActor _actor = null;
		int _cc = _ary.GetLength( 0 );
		for( int i = 0 ; i < _cc ; i++ )
		{
			int _actor_id   = _ary[i,0];
			int _message_no = _ary[i,1];
			

			// テキスト表示
			if( _actor_id == 0 ){
				_actor = null;
				TPlayer.Instance.Actor_Info.Display_Talk_Info();
			}else{
				_actor = TActors.Instance.Get_Actor(_actor_id);
				if( _actor != null ) _actor.Actor_Info.Display_Talk_Info();
			}
			_ins.Display_Event_Text( _eventno , _message_no , TGameData.Instance.Player_Name );
			while( _ins.Wait_Text_Flag ){
				yield return null;
			}
			if( _actor != null ) _actor.Actor_Info.Hiden();
			TPlayer.Instance.Actor_Info.Hiden();
			
		}

		// After the last line, event 27 is marked 1 and event 28 is set to -1.
		TGameData.Instance.Set_Events_Flag( 27 , 1 );
		TGameData.Instance.Set_Events_Flag( 28 , -1 );
				
		_ins.Hiden( true );
		TPlayer.Instance.Actor_Info.Hiden();

		
	}

}
