/*
 * Sends leaderboard requests and turns their JSON replies into updates of shared singletons plus
 * an event. Creating the singleton registers OnCmdEvent with TSend_Cmd for Cmd_Id, so replies are
 * routed only once Instance has been used. OnCmdEvent picks a handler by job id. The summary reply
 * resets the row cache and owner fields, and each row reply fills one cached row through
 * TLeaderBoard_Datas.
 */
using EnhancedUI.EnhancedScroller;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TLeaderBoard_Client
{
    /// <summary>
    /// Job ids pair each request with the reply id that OnCmdEvent dispatches on.
    /// </summary>
    public class Job_Ids
    {
        public const string TReq_LeaderBoard_Datas = "TReq_LeaderBoard_Datas";
        public const string TRet_LeaderBoard_Datas = "TRet_LeaderBoard_Datas";

        public const string TReq_LeaderBoard_Data = "TReq_LeaderBoard_Data";
        public const string TRet_LeaderBoard_Data = "TRet_LeaderBoard_Data";
    }

    public const string Cmd_Id = "TLeaderBoard_Service";

    private static TLeaderBoard_Client FInstance;

    public class TReq_LeaderBoard_Datas : TBase_Cmd
    {
        public TReq_LeaderBoard_Datas() : base(Cmd_Id, Job_Ids.TReq_LeaderBoard_Datas)
        {
        }
    }

    public class TRet_LeaderBoard_Datas : TBase_Cmd
    {
        public int Total_CC;
        public int Owner_Rank;
        public int Owner_Level;
        public int Owner_Status;
        public int Owner_Spouse;
        public string Owner_Player_Name;
        public string Owner_Rank_Update_DateTime;

        public TRet_LeaderBoard_Datas() : base(Cmd_Id, Job_Ids.TRet_LeaderBoard_Datas)
        {
        }
    }


    //==================================================
    public class TReq_LeaderBoard_Data : TBase_Cmd
    {
        /// <summary>
        /// Zero-based row position, the same key TLeaderBoard_Datas caches rows under.
        /// </summary>
        public int Index;

        public TReq_LeaderBoard_Data() : base(Cmd_Id, Job_Ids.TReq_LeaderBoard_Data)
        {
        }
    }

    public class TRet_LeaderBoard_Data : TBase_Cmd
    {
        public int Index;

        public int UId;
        public string Player_Name;
        public int Rank;
        public int Level; //等級
        public int Status; //配對狀態  0: 未配對 1: 已配對
        public int Spouse;  //配對狀態  -1: 離婚/未配對 1:  丈夫 2:有錢的妻子 3:漂亮的妻子
        public string Image_Url;
        public string Country;
        public string Update_DateTime;

        public TRet_LeaderBoard_Data() : base(Cmd_Id, Job_Ids.TRet_LeaderBoard_Data)
        {
        }
    }



    public TLeaderBoard_Client()
    {
        // Registration happens per instance; the Instance property creates only one.
        TSend_Cmd.Add_OnCmdEvent(Cmd_Id, OnCmdEvent);
    }

    public static TLeaderBoard_Client Instance
    {
        get
        {
            if (FInstance == null)
            {
                FInstance = new TLeaderBoard_Client();
            }

            return FInstance;
        }
    }

    /// <summary>
    /// Returns the event to raise, or null for a job id not handled here.
    /// </summary>
    public TEventArgs OnCmdEvent(string _job_id, string _str)
    {
        TEventArgs cc = null;

        switch (_job_id)
        {
            case Job_Ids.TRet_LeaderBoard_Datas:
                cc = OnRet_LeaderBoard_Datas(_str);
                break;
            case Job_Ids.TRet_LeaderBoard_Data:
                cc = OnRet_LeaderBoard_Data(_str);
                break;
        }

        return cc;
    }

    public void Req_LeaderBoard_Datas()
    {
        TReq_LeaderBoard_Datas LReq_Cmd = new TReq_LeaderBoard_Datas();
        TSend_Cmd.Send_Cmd(LReq_Cmd);
    }

    public TEventArgs OnRet_LeaderBoard_Datas(string _str)
    {
        TRet_LeaderBoard_Datas LRet_Cmd = SimpleJson.SimpleJson.DeserializeObject<TRet_LeaderBoard_Datas>(_str);

        TLeaderBoard_Datas.Instance.Total_CC = LRet_Cmd.Total_CC;

        // Clearing drops rows cached from an earlier list, so each row is requested again when it
        // is next looked up.
        TLeaderBoard_Datas.Instance.Clear();

        TUsers.Instance.Owner_Rank = LRet_Cmd.Owner_Rank;
        TUsers.Instance.Owner_Level = LRet_Cmd.Owner_Level;
        TUsers.Instance.Owner_Player_Name = LRet_Cmd.Owner_Player_Name;
        TUsers.Instance.Owner_Status = LRet_Cmd.Owner_Status;
        TUsers.Instance.Owner_Spouse = LRet_Cmd.Owner_Spouse;
        TUsers.Instance.Owner_Rank_Update_DateTime = LRet_Cmd.Owner_Rank_Update_DateTime;

        TEventArgs LEvent = new TEventArgs(TEventArgs.IDs.Ret_LeaderBoard_Datas);

        return LEvent;
    }
     
    //-------------
    public void Req_LeaderBoard_Data(TLeaderBoard_Data _data)
    {
        TReq_LeaderBoard_Data LReq_Cmd = new TReq_LeaderBoard_Data();
        // Only the index is sent; the reply's Index is used to find the cached row to fill.
        LReq_Cmd.Index = _data.Index;

        TSend_Cmd.Send_Cmd(LReq_Cmd);
    }

    public TEventArgs OnRet_LeaderBoard_Data(string _str)
    {
        TRet_LeaderBoard_Data LRet_Cmd = SimpleJson.SimpleJson.DeserializeObject<TRet_LeaderBoard_Data>(_str);

        // A reply that fails to deserialize yields no event.
        if(LRet_Cmd == null)
        {
            return null;
        }

        TLeaderBoard_Data LItem = TLeaderBoard_Datas.Instance.Decode_Data(LRet_Cmd);

        if (LItem != null)
        {
            TEventArgs LEvent = new TEventArgs(TEventArgs.IDs.Ret_LeaderBoard_Data);
             

            // The event carries the row index so a listener can tell which row was filled.
            LEvent.Add("Index", LRet_Cmd.Index);
             

            return LEvent;
        }          
        return null;
    }
}
