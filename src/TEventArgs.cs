/*
 * Carries a reply result as an id plus a string-keyed bag of values. A static queue holds pending
 * events, and Update drains it, passing each event to the static OnEventArgs subscribers in the
 * order queued.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class TEventArgs : EventArgs {
	public enum IDs {
		Ret_Login,
		Ret_User_Data,
		Ret_Update_ProFile,
		Ret_Update_Login,
        Ret_Title_Data,	// タイトルデータの受け取りができました
        Ret_LoadGame_Data,
        Ret_Load_GameData,
        Ret_Save_GameData,
        Ret_Del_GameData,
        Ret_Set_GameFlag,
        Ret_Finish_Game,
        Ret_LeaderBoard_Datas,
        Ret_LeaderBoard_Data,
        Ret_Save_Gold,
        Ret_Load_Gold,
        Ret_Clear_Gold,
		Ret_Enemy_Illustrations_Flag,
    }
	
	public readonly IDs ID = 0;
	/// <summary>
	/// Add throws on a duplicate key, since it goes through Dictionary.Add.
	/// </summary>
	Dictionary<string, object> FParams = new Dictionary<string, object>();
	public TEventArgs( IDs _id ) {ID = _id;
	}

	public static Queue<TEventArgs> EventQueue = new Queue<TEventArgs>();
	
    public delegate void OnEventArgsHandler( TEventArgs e );
	public static event OnEventArgsHandler OnEventArgs;
	
	public void Add( string key, object data ) {
		FParams.Add( key, data );
	}
	public object Get( string key ) {
		object _data = null;
		FParams.TryGetValue( key, out _data );

		return _data;
	}
	public T Get< T >( string key ) {
		object _data = null;
		FParams.TryGetValue( key, out _data );

		return (T)_data;
	}
	
	/// <summary>
	/// イベントハンドラ呼び出し
	/// </summary>
	public static void Update() {
		// Loops until the queue is empty, so events queued by a handler during the loop are
		// dispatched in the same call; with no subscribers, events are still dequeued and lost.
		while( EventQueue.Count > 0 ) {
			TEventArgs _e = EventQueue.Dequeue();

			if( OnEventArgs != null ) {
				OnEventArgs( _e );
			}
		}
	}
}
