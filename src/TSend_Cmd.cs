/*
 * Sends commands to a JSON server as HTTP POST forms and routes each reply to a handler registered
 * for its command id. The static Send_Cmd creates one persistent GameObject carrying this
 * component on first use, and each request then runs as its own coroutine on it. A request posts a
 * fixed AppId, the current Session_Id, the serialized command and optional image bytes. The reply
 * is zlib-decompressed, deserialized into TWWW_Data and passed by Cmd_Id to a handler from
 * Add_OnCmdEvent; a non-null TEventArgs it returns goes onto TEventArgs.EventQueue. Network errors
 * and unhandled replies both show TDiscount_Window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using SimpleJson;

using Boomlagoon.JSON;




using Ionic.Zlib;
using System.IO;


public class TSend_Cmd : MonoBehaviour
{
	private const bool FDebug_Server = false;

	private const string FApp747_Dns = "api.server.example";

	public TSend_Cmd(){
	}


	/// <summary>
	/// Shared by every caller and created on the first Send_Cmd; all request coroutines run on this
	/// one object.
	/// </summary>
	private static GameObject Send_Cmd_GameObject = null;
	private static TSend_Cmd Send_Cmd_Componen = null;
	
	/// <summary>
	/// Sent with every request; an empty value is what Is_Login reports as logged out.
	/// </summary>
	public static string Session_Id = string.Empty;

	public static void Send_Cmd(TBase_Cmd _cmd, byte[] image_bytes=null){
		if (Send_Cmd_GameObject == null){
			Send_Cmd_GameObject = new GameObject();
			Send_Cmd_GameObject.name = "Send_Cmd";

			Send_Cmd_GameObject.AddComponent<TSend_Cmd>();
			Send_Cmd_Componen = Send_Cmd_GameObject.GetComponent<TSend_Cmd>();

			// Keeps the object across scene loads, so coroutines started on it keep running
			// through a scene change.
			GameObject.DontDestroyOnLoad(Send_Cmd_GameObject);
		}
		// Each call starts a separate coroutine, so several requests can be pending at once and
		// their replies are handled in arrival order.
		Send_Cmd_Componen.Send_Cmd_Func(_cmd, image_bytes);
	}
	
	public static bool Is_Login(){
		return !string.IsNullOrEmpty(Session_Id);
	}


	// Start is called before the first frame update
	void Start()
	{
		
	}

	// Update is called once per frame
	void Update()
	{
		TEventArgs.Update();
	}

	private void FixedUpdate(){
	}

	private void LateUpdate(){
	}

	/// <summary>
	/// Shape of the decompressed server reply; Cmd stays a loose object and reaches the handler as
	/// a string.
	/// </summary>
	public class TWWW_Data
	{
		public bool Error;
		public string Error_Message;
		public string Cmd_Id;
		public string Job_Id;
		public object Cmd;
	}


	public string JSON_Server_Url
	{
		get{
			string _server_url = string.Empty;
				_server_url = "http://api.server.example";
			return _server_url + ":3301/";
		}
	}

	public void Send_Cmd_Func(TBase_Cmd _cmd, byte[] image_bytes)
	{
		StartCoroutine(OnCoroutine_Send_Cmd(_cmd, image_bytes));
	}

	IEnumerator OnCoroutine_Send_Cmd(TBase_Cmd _req, byte[] image_bytes)
	{
		WWWForm postForm = new WWWForm();
		postForm.AddField("AppId", "TPlayShk");
		postForm.AddField("Session_Id", Session_Id);
		// The whole command object goes into one form field as JSON.
		postForm.AddField("Cmd", SimpleJson.SimpleJson.SerializeObject(_req));
		if (image_bytes != null){
			postForm.AddBinaryData("ImageData", image_bytes, "ImageData", "application/octet-stream");
		}

		WWW WWW = new WWW(JSON_Server_Url, postForm);
		yield return WWW;
		if (WWW.error == null)
		{
			// A false result (null reply, null Cmd, unregistered Cmd_Id or a handler returning
			// null) shows the same window as a transport error.
			if (!OnRcv_Cmd(WWW.bytes)){
				TDiscount_Window.Instance.Show();
			}
		}
		else
		{
			AndroidMessage.Create("Error", WWW.error);
			Debug.Log("Error during upload: " + WWW.error);
			TDiscount_Window.Instance.Show();
		}
	}

	public delegate TEventArgs TOnCmdEvent_Func(string _job_id, string _str);
	public static void Add_OnCmdEvent(string cmd_id, TOnCmdEvent_Func func){
		// Dictionary.Add throws on a duplicate key, so each cmd_id can be registered only once.
		FOnCmdEvent_Dict.Add(cmd_id, func);
	}
	static Dictionary<string, TOnCmdEvent_Func> FOnCmdEvent_Dict = new Dictionary<string, TOnCmdEvent_Func>();
	
	public bool OnRcv_Cmd(byte[] bytes){
		string _str = Ionic.Zlib.ZlibStream.UncompressString(bytes);

		TWWW_Data ret = SimpleJson.SimpleJson.DeserializeObject<TWWW_Data>(_str);
		if ((ret != null) && (ret.Cmd != null)){
			TOnCmdEvent_Func func = null;
			if (FOnCmdEvent_Dict.TryGetValue(ret.Cmd_Id, out func)){
				// The handler gets the job id and Cmd as a string and deserializes it into its own
				// type, as TTitle_Client does.
				TEventArgs e = func(ret.Job_Id, ret.Cmd.ToString());
				if (e != null){
					TEventArgs.EventQueue.Enqueue(e);
					return true;
				}
			}
		}
		return false;
	}
	
}
