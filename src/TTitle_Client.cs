/*
 * Client for the "TTitle_Service" command id. Creating the singleton registers OnCmdEvent with
 * TSend_Cmd, Req_Title_Data sends the request, and a reply with job id TRet_Title_Data is
 * deserialized and answered with a Ret_Title_Data event that TSend_Cmd queues.
 */
using UnityEngine;

public class TTitle_Client
{
	public const string Cmd_Id = "TTitle_Service";

	static TTitle_Client FInstance;
	public static TTitle_Client Instance
	{
		get{
			if (FInstance == null){
				// Constructing the instance registers the handler; a second construction would
				// register the same id again, which Dictionary.Add rejects with an exception.
				FInstance = new TTitle_Client();
			}
			return FInstance;
		}
	}

	public TTitle_Client()
	{
		TSend_Cmd.Add_OnCmdEvent(Cmd_Id, OnCmdEvent);
	}

	public class Job_Ids
	{
		public const string TReq_Title_Data = "TReq_Title_Data";
		public const string TRet_Title_Data = "TRet_Title_Data";
	}

	public string Web_Url ;

	public TEventArgs OnCmdEvent(string _job_id, string _str){
		TEventArgs _ret = null;
		// Any other job id returns null, which makes TSend_Cmd treat the reply as failed.
		switch(_job_id){
			case Job_Ids.TRet_Title_Data :
				_ret = OnRet_Title_Data(_str);
				break;
		}
		return _ret;
	}

	public class TReq_Title_Data : TBase_Cmd
	{
		public TReq_Title_Data(): base(Cmd_Id, Job_Ids.TReq_Title_Data){
		}
	}
	public void Req_Title_Data()
	{
		// The request carries only the base command and job ids.
		TReq_Title_Data _cmd = new TReq_Title_Data();
		TSend_Cmd.Send_Cmd(_cmd);
	}

	public class TRet_Title_Data : TBase_Cmd
	{
		// 社團排名
		public int LeaderBoard_CC;
		
		// 寶藏拚圖
		public int Tangram_CC;
		public int Retry_Tangram_CC;
		
		public TRet_Title_Data(): base(Cmd_Id, Job_Ids.TRet_Title_Data){
		}
	}
	public TEventArgs OnRet_Title_Data(string _str)
	{
		TRet_Title_Data _data = SimpleJson.SimpleJson.DeserializeObject<TRet_Title_Data>(_str);
		// A reply that fails to deserialize returns null, showing the error window.
		if (_data == null){
			return null;
		}
		
		TEventArgs _ret = new TEventArgs(TEventArgs.IDs.Ret_Title_Data);
		return _ret;
	}

}
