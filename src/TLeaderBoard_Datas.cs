/*
 * Caches leaderboard rows by index and fetches each one lazily. Get_By_Index creates a missing
 * row, and a row with Flag 0 is set to -1 and requested once, so repeated lookups while it waits
 * send nothing more. Decode_Data copies a reply into its row and sets Flag to 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TLeaderBoard_Datas
{
    private static TLeaderBoard_Datas FInstance;

    public string Update_DateTime;

    private Dictionary<int, TLeaderBoard_Data> FDict = new Dictionary<int, TLeaderBoard_Data>();

    /// <summary>
    /// Row count from the last summary reply; Clear leaves it unchanged.
    /// </summary>
    public int Total_CC;

    public static TLeaderBoard_Datas Instance
    {
        get
        {
            if (FInstance == null)
            {
                FInstance = new TLeaderBoard_Datas();
            }
            return FInstance;
        }
    }

    public void Clear()
    {
        FDict.Clear();
    }


    public TLeaderBoard_Data Decode_Data(TLeaderBoard_Client.TRet_LeaderBoard_Data _ret)
    {
        // This lookup always returns a row, so a reply for an uncached index creates one, and that
        // also sends a request for it.
        TLeaderBoard_Data LItem = Get_By_Index(_ret.Index); 
 
        if (LItem != null)
        {             
            LItem.Flag = 1;
            LItem.UId = _ret.UId;
            LItem.Player_Name = _ret.Player_Name;
            LItem.Rank = _ret.Rank;
            LItem.Level = _ret.Level;
            LItem.Status = _ret.Status;
            LItem.Spouse = _ret.Spouse;
            LItem.Image_Url = _ret.Image_Url;
            LItem.Country = _ret.Country;
            LItem.Update_DateTime = _ret.Update_DateTime; 
        }

        return LItem;
    }

    public TLeaderBoard_Data Get_By_Index(int _index)
    {
        TLeaderBoard_Data item = null;
         
        if (!FDict.TryGetValue(_index, out item))
        {
            item = new TLeaderBoard_Data();
            item.Index = _index;
            item.Flag = 0;
            FDict.Add(_index, item);
        }

        if (item.Flag == 0)
        {
            item.Flag = -1;
             
            TLeaderBoard_Client.Instance.Req_LeaderBoard_Data(item);            
        }

        return item;
    }
}
