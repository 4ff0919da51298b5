/*
 * Sends save-slot requests to a named server service and turns its JSON replies into TEventArgs
 * events. Each operation pairs a request class built on TBase_Cmd, a Req_ method that fills and
 * sends it, and a reply class that an OnRet_ handler deserializes. The singleton's constructor
 * registers OnCmdEvent under Cmd_Id, and OnCmdEvent routes each reply job id to its handler. A
 * handler returns null when the JSON does not deserialize. OnRet_LoadGame_Data fills Slot_Queue
 * with the slots whose server copy is newer than the local one, and the caller drains it one
 * Req_Load_GameData at a time; each reply is decoded into TGameData.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TLoadGame_Client {
	/// <summary>
	/// Job ids passed to the TBase_Cmd base constructor; each TReq_ id goes out with a request, and
	/// the matching TRet_ id is the key OnCmdEvent switches on.
	/// </summary>
	public class Job_Ids {
		public const string TReq_LoadGame_Data = "TReq_LoadGame_Data"; // ロードするデータを取得する
		public const string TRet_LoadGame_Data = "TRet_LoadGame_Data"; // ロードするデータを取得する

		public const string TReq_Load_GameData = "TReq_Load_GameData"; // ゲーム情報をロードして起動する
		public const string TRet_Load_GameData = "TRet_Load_GameData"; // ゲーム情報をロードして起動する

		public const string TReq_Save_GameData = "TReq_Save_GameData"; // ゲーム情報をセーブする
		public const string TRet_Save_GameData = "TRet_Save_GameData"; // ゲーム情報をセーブする

		public const string TReq_Del_GameData = "TReq_Del_GameData"; // ゲーム情報を削除する
		public const string TRet_Del_GameData = "TRet_Del_GameData"; // ゲーム情報を削除する

		public const string TReq_Set_GameFlag = "TReq_Set_GameFlag"; // ゲームフラグをセットする
		public const string TRet_Set_GameFlag = "TRet_Set_GameFlag"; // ゲームフラグをセットする

		public const string TReq_Finish_Game = "TReq_Finish_Game"; // ゲームをクリアする
		public const string TRet_Finish_Game = "TRet_Finish_Game"; // ゲームをクリアする

		public const string TReq_Save_Gold = "TReq_Save_Gold"; // Gold を保存する
		public const string TRet_Save_Gold = "TRet_Save_Gold"; // Gold を保存する

		public const string TReq_Load_Gold = "TReq_Load_Gold"; // Gold をロードする
		public const string TRet_Load_Gold = "TRet_Load_Gold"; // Gold をロードする

		public const string TReq_Clear_Gold = "TReq_Clear_Gold"; // 現在の Gold を削除する
		public const string TRet_Clear_Gold = "TRet_Clear_Gold"; // 現在の Gold を削除する

		public const string TReq_Enemy_Illustrations_Flag = "TReq_Enemy_Illustrations_Flag"; // 敵の図鑑フラグをセットする
		public const string TRet_Enemy_Illustrations_Flag = "TRet_Enemy_Illustrations_Flag"; // 敵の図鑑フラグをセットする
	}
	/// <summary>
	/// Service id given to every command and used to register the dispatcher, so requests and
	/// replies share it.
	/// </summary>
	public const string Cmd_Id = "TLoadGame_Service"; // Service のＩＤ

	private static TLoadGame_Client FInstance;
	/// <summary>
	/// Created lazily on first access, which is also when OnCmdEvent is registered with TSend_Cmd.
	/// </summary>
	public static TLoadGame_Client Instance {
		get {
			if (FInstance == null) {
				FInstance = new TLoadGame_Client();
			}
			return FInstance;
		}
	}

	/// <summary>
	/// The queue is created before OnCmdEvent is registered, so any reply handled later finds
	/// FSlot_Queue set.
	/// </summary>
	public TLoadGame_Client() {
		FSlot_Queue = new Queue<int>();
		TSend_Cmd.Add_OnCmdEvent(Cmd_Id, OnCmdEvent);
	}

	/// <summary>
	/// Any job id not listed here, including the TReq_ ids, matches no case and returns null.
	/// </summary>
	public TEventArgs OnCmdEvent(string _job_id, string _str) {
		TEventArgs e = null;
		switch (_job_id) {

		case Job_Ids.TRet_LoadGame_Data: e = OnRet_LoadGame_Data(_str); break;
		case Job_Ids.TRet_Load_GameData: e = OnRet_Load_GameData(_str); break;
		case Job_Ids.TRet_Save_GameData: e = OnRet_Save_GameData(_str); break;
		case Job_Ids.TRet_Del_GameData: e = OnRet_Del_GameData(_str); break;

		case Job_Ids.TRet_Set_GameFlag: e = OnRet_Set_GameFlag(_str); break;
		case Job_Ids.TRet_Finish_Game: e = OnRet_Finish_Game(_str); break;

		case Job_Ids.TRet_Save_Gold: e = OnRet_Save_Gold(_str); break;
		case Job_Ids.TRet_Load_Gold: e = OnRet_Load_Gold(_str); break;
		case Job_Ids.TRet_Clear_Gold: e = OnRet_Clear_Gold(_str); break;

		case Job_Ids.TRet_Enemy_Illustrations_Flag: e = OnRet_Enemy_Illustrations_Flag(_str); break;
		}
		return e;
	}

	public class TReq_LoadGame_Data : TBase_Cmd {
		public TReq_LoadGame_Data() : base(Cmd_Id, Job_Ids.TReq_LoadGame_Data) {}
	}
	public class TCmd_Update_DateTime {
		public int Slot;
		public string Update_DateTime;
	}
	public class TRet_LoadGame_Data : TBase_Cmd {
		public TCmd_Update_DateTime[] Update_DateTime_ary;
		public TRet_LoadGame_Data() : base(Cmd_Id, Job_Ids.TRet_LoadGame_Data) {}
	}
	/// <summary>
	/// Slots whose server data must be downloaded; OnRet_LoadGame_Data refills it, and the caller
	/// takes entries through Slot_Queue with Dequeue.
	/// </summary>
	private Queue<int> FSlot_Queue;
	public Queue<int> Slot_Queue {
		get { return FSlot_Queue; }
	}
	public void Req_LoadGame_Data() {
		var req = new TReq_LoadGame_Data();
		TSend_Cmd.Send_Cmd(req);
	}
	/// <summary>
	/// The queue is cleared first so slots from an earlier reply are dropped; a reply with no array
	/// leaves it empty but still raises the event.
	/// </summary>
	public TEventArgs OnRet_LoadGame_Data(string _str) {
		var ret = SimpleJson.SimpleJson.DeserializeObject<TRet_LoadGame_Data>(_str);
		if (ret == null) { return null;	}
		FSlot_Queue.Clear();
		if (ret.Update_DateTime_ary != null) {
			foreach (TCmd_Update_DateTime cmd in ret.Update_DateTime_ary) {
				// A FormatException from either timestamp skips only that slot, and the loop goes
				// on to the next entry.
				try {
					DateTime slot_time = DateTime.Parse(TGameData.Instance.Get_Slot_Update_DateTime(cmd.Slot));
					DateTime server_time = DateTime.Parse(cmd.Update_DateTime);
					Debug.Log(slot_time);
					// Only a strictly older local copy is queued: with local 10:00:00 and server
					// 10:05:00 the slot is queued, with equal times it is not.
					if (slot_time < server_time) {
						FSlot_Queue.Enqueue(cmd.Slot);
					}
				} catch (System.FormatException) {
				}
			}
		}
		TEventArgs e = new TEventArgs(TEventArgs.IDs.Ret_LoadGame_Data);
		return e;
	}

	public class TReq_Load_GameData : TBase_Cmd {
		public int Slot;
		public TReq_Load_GameData() : base(Cmd_Id, Job_Ids.TReq_Load_GameData) {
		}
	}
	/// <summary>
	/// Game state sent by the server for one slot; SimpleJson fills these fields by name, so JSON
	/// keys must match them exactly.
	/// </summary>
	public class TCmd_GameData {
		public int MapNo;
		public string Player_Name;
		public float Player_X;
		public float Player_Y;
		public int Player_Dir;
		public int Player_SpriteNo;
		public bool Martial_Flag;
		public int Level;
		public int Gold;
		public int HP;
		public int MP;
		public int Max_HP;
		public int Max_MP;
		public int Exp;
		public int Adject_MP;
		public int Adject_HP;
		public int Adject_Attack;
		public int Adject_Defense;
		public int Adject_Speed;
		public int Poisoning;

		public bool Get_Item28_Flag;
		public int Get_Arms4_Flag;
	
		public bool Map12_Lake_Flag;
		public bool Map38_Lake_Flag;
		public bool Map47_Door_Flag;

		public int Event10_Level;
		public int Event51_Pass;
		public bool Save_LuFnFn_Flag;
		public int FUsed_Arms;
		public int FUsed_Armor;
		public int Slot_PicNo;
		public int[] FItem_CC_ary; 
		public int[] FArms_CC_ary; 
		public int[] FInternal_Forces_Flag_ary;
		public int[] FSpouse_Flag_ary;
		public int[] FSpouse_SpriteNo_ary;
		public int[] FEvents_Flag_ary;
		public int[] FMaps_Flag_ary;
		public int[] FSecret_Door_ary;
		public int[] FMapTreasure_Opened_ary;
	}	

	/// <summary>
	/// Reply for one slot, passed whole to TGameData.Decode by OnRet_Load_GameData.
	/// </summary>
	public class TRet_Load_GameData : TBase_Cmd {
		public int Slot;
		public TCmd_GameData Data;
		public string Update_DateTime;
		public bool Error;
		public string Error_Message;
		public TRet_Load_GameData() : base(Cmd_Id, Job_Ids.TRet_Load_GameData) {}
	}
	public void Req_Load_GameData(int _slot) {
		var cmd = new TReq_Load_GameData();
		cmd.Slot = _slot;
		TSend_Cmd.Send_Cmd(cmd);
	}
	/// <summary>
	/// The data is decoded into the shared TGameData before the event is built, so listeners
	/// already see the loaded slot.
	/// </summary>
	public TEventArgs OnRet_Load_GameData(string _str) {
		var ret = SimpleJson.SimpleJson.DeserializeObject<TRet_Load_GameData>(_str);
		if (ret == null) { return null;	}
		TGameData.Instance.Decode(ret);
		TEventArgs e = new TEventArgs(TEventArgs.IDs.Ret_Load_GameData);
		return e;
	}

	public class TReq_Save_GameData : TBase_Cmd {
		public int Slot;
		public string Update_DateTime;
		public TReq_Save_GameData() : base(Cmd_Id, Job_Ids.TReq_Save_GameData) {}
	}
	public class TRet_Save_GameData : TBase_Cmd {
		public bool Error;
		public string Error_Message;
		public TRet_Save_GameData() : base(Cmd_Id, Job_Ids.TRet_Save_GameData) {}
	}
	/// <summary>
	/// Only the slot and timestamp travel in the JSON body; the save bytes are handed to Send_Cmd
	/// as a separate argument.
	/// </summary>
	public void Req_Save_GameData(int _slot, string _update_datetime, byte[] _bin) {
		var cmd = new TReq_Save_GameData();
		cmd.Slot = _slot;
		cmd.Update_DateTime = _update_datetime;
		TSend_Cmd.Send_Cmd(cmd, _bin);
	}
	/// <summary>
	/// The event built here carries no fields from the reply; it only signals that the save answer
	/// arrived.
	/// </summary>
	public TEventArgs OnRet_Save_GameData(string _str) {
		var ret = SimpleJson.SimpleJson.DeserializeObject<TRet_Save_GameData>(_str);
		if (ret == null) { return null;	}
		TEventArgs e = new TEventArgs(TEventArgs.IDs.Ret_Save_GameData);
		return e;
	}
	public class TReq_Del_GameData : TBase_Cmd {
		public int Slot;
		public TReq_Del_GameData() : base(Cmd_Id, Job_Ids.TReq_Del_GameData) {}
	}
	public class TRet_Del_GameData : TBase_Cmd {
		public bool Error;
		public string Error_Message;
		public TRet_Del_GameData() : base(Cmd_Id, Job_Ids.TRet_Del_GameData) {}
	}
	public void Req_Del_GameData(int _slot) {
		var cmd = new TReq_Del_GameData();
		cmd.Slot = _slot;
		TSend_Cmd.Send_Cmd(cmd);
	}
	public TEventArgs OnRet_Del_GameData(string _str) {
		var ret = SimpleJson.SimpleJson.DeserializeObject<TRet_Del_GameData>(_str);
		if (ret == null) { return null;	}
		TEventArgs e = new TEventArgs(TEventArgs.IDs.Ret_Del_GameData);
		return e;
	}



	public class TReq_Set_GameFlag : TBase_Cmd {
		public string Name;
		public int Value;
		public TReq_Set_GameFlag() : base(Cmd_Id, Job_Ids.TReq_Set_GameFlag) {}
	}
	public class TRet_Set_GameFlag : TBase_Cmd {
		public bool Error;
		public string Error_Message;
		public TRet_Set_GameFlag() : base(Cmd_Id, Job_Ids.TRet_Set_GameFlag) {}
	}
	/// <summary>
	/// A flag is identified by its name string and set to an integer value.
	/// </summary>
	public void Req_Set_GameFlag(string _name, int _value) {
		var cmd = new TReq_Set_GameFlag();
		cmd.Name = _name;
		cmd.Value = _value;
		TSend_Cmd.Send_Cmd(cmd);
	}
	public TEventArgs OnRet_Set_GameFlag(string _str) {
		var ret = SimpleJson.SimpleJson.DeserializeObject<TRet_Set_GameFlag>(_str);
		if (ret == null) { return null;	}
		TEventArgs e = new TEventArgs(TEventArgs.IDs.Ret_Set_GameFlag);
		return e;
	}


	public class TReq_Finish_Game : TBase_Cmd {
		public int Level;
		public int[] FSpouse_Flag_ary;
		public bool Martial_Flag;
		public string Player_Name;
		public string Update_DateTime;
		public TReq_Finish_Game() : base(Cmd_Id, Job_Ids.TReq_Finish_Game) {}
	}
	public class TRet_Finish_Game : TBase_Cmd {
		public bool Error;
		public string Error_Message;
		public TRet_Finish_Game() : base(Cmd_Id, Job_Ids.TRet_Finish_Game) {}
	}
	/// <summary>
	/// Every field is read from the current TGameData at the moment of the call, with no slot
	/// argument.
	/// </summary>
	public void Req_Finish_Game() {
		var cmd = new TReq_Finish_Game();
		cmd.Level = (int)TGameData.Instance.Level;
		cmd.Martial_Flag = TGameData.Instance.Martial_Flag;
		cmd.FSpouse_Flag_ary = TGameData.Instance.Get_FSpouse_Flag_ary();
		cmd.Player_Name = TGameData.Instance.Player_Name;
		// Local clock in a 24-hour format, for example 14:05:09 for five past two in the
		// afternoon.
		cmd.Update_DateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
		TSend_Cmd.Send_Cmd(cmd);
	}
	public TEventArgs OnRet_Finish_Game(string _str) {
		var ret = SimpleJson.SimpleJson.DeserializeObject<TRet_Set_GameFlag>(_str);
		if (ret == null) { return null;	}
		TEventArgs e = new TEventArgs(TEventArgs.IDs.Ret_Finish_Game);
		return e;
	}



	public class TReq_Save_Gold : TBase_Cmd {
		public int Slot;
		public int Gold;
		public TReq_Save_Gold() : base(Cmd_Id, Job_Ids.TReq_Save_Gold) {}
	}
	public class TRet_Save_Gold : TBase_Cmd {
		public bool Error;
		public string Error_Message;
		public TRet_Save_Gold() : base(Cmd_Id, Job_Ids.TRet_Save_Gold) {}
	}
	/// <summary>
	/// The slot and the gold amount are sent together in a single request.
	/// </summary>
	public void Req_Save_Gold(int _slot, int _gold) {
		var cmd = new TReq_Save_Gold();
		cmd.Slot = _slot;
		cmd.Gold = _gold;
		TSend_Cmd.Send_Cmd(cmd);
	}
	public TEventArgs OnRet_Save_Gold(string _str) {
		var ret = SimpleJson.SimpleJson.DeserializeObject<TRet_Save_Gold>(_str);
		if (ret == null) { return null;	}
		TEventArgs e = new TEventArgs(TEventArgs.IDs.Ret_Save_Gold);
		return e;
	}

	public class TReq_Load_Gold : TBase_Cmd {
		public int Slot;
		public TReq_Load_Gold() : base(Cmd_Id, Job_Ids.TReq_Load_Gold) {}
	}
	public class TRet_Load_Gold : TBase_Cmd {
		public int Slot;
		public int Gold;
		public TRet_Load_Gold() : base(Cmd_Id, Job_Ids.TRet_Load_Gold) {}
	}
	public void Req_Load_Gold(int _slot) {
		var cmd = new TReq_Load_Gold();
		cmd.Slot = _slot;
		TSend_Cmd.Send_Cmd(cmd);
	}
	/// <summary>
	/// Unlike the other handlers, this one copies reply data into the event: Slot and Gold are
	/// boxed as int under the keys "Slot" and "Gold".
	/// </summary>
	public TEventArgs OnRet_Load_Gold(string _str) {
		var ret = SimpleJson.SimpleJson.DeserializeObject<TRet_Load_Gold>(_str);
		if (ret == null) { return null;	}
		TEventArgs e = new TEventArgs(TEventArgs.IDs.Ret_Load_Gold);
		e.Add("Slot", (object)ret.Slot);
		e.Add("Gold", (object)ret.Gold);
		return e;
	}

	public class TReq_Clear_Gold : TBase_Cmd {
		public int Slot;
		public TReq_Clear_Gold() : base(Cmd_Id, Job_Ids.TReq_Clear_Gold) {}
	}
	public class TRet_Clear_Gold : TBase_Cmd {
		public bool Error;
		public string Error_Message;
		public TRet_Clear_Gold() : base(Cmd_Id, Job_Ids.TRet_Clear_Gold) {}
	}
	public void Req_Clear_Gold(int _slot) {
		var cmd = new TReq_Clear_Gold();
		cmd.Slot = _slot;
		TSend_Cmd.Send_Cmd(cmd);
	}
	public TEventArgs OnRet_Clear_Gold(string _str) {
		var ret = SimpleJson.SimpleJson.DeserializeObject<TRet_Clear_Gold>(_str);
		if (ret == null) { return null;	}
		TEventArgs e = new TEventArgs(TEventArgs.IDs.Ret_Clear_Gold);
		return e;
	}

	public class TReq_Enemy_Illustrations_Flag : TBase_Cmd {
		public int No;
		public TReq_Enemy_Illustrations_Flag() : base(Cmd_Id, Job_Ids.TReq_Enemy_Illustrations_Flag) {}
	}
	public class TRet_Enemy_Illustrations_Flag : TBase_Cmd {
		public bool Error;
		public string Error_Message;
		public TRet_Enemy_Illustrations_Flag() : base(Cmd_Id, Job_Ids.TRet_Enemy_Illustrations_Flag) {}
	}
	/// <summary>
	/// The enemy number is sent as No.
	/// </summary>
	public void Req_Enemy_Illustrations_Flag(int _no) {
		var cmd = new TReq_Enemy_Illustrations_Flag();
		cmd.No = _no;
		TSend_Cmd.Send_Cmd(cmd);
	}
	public TEventArgs OnRet_Enemy_Illustrations_Flag(string _str) {
		var ret = SimpleJson.SimpleJson.DeserializeObject<TRet_Enemy_Illustrations_Flag>(_str);
		if (ret == null) { return null;	}
		TEventArgs e = new TEventArgs(TEventArgs.IDs.Ret_Enemy_Illustrations_Flag);
		return e;
	}
}
