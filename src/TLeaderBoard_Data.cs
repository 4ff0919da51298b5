using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One cached leaderboard row. Only Flag 0 makes Get_By_Index send a request for it.
/// </summary>
public class TLeaderBoard_Data
{
    public int Index;

    public int Flag; //  0:Init -1:Wait -2:Error -3: Not Found 1:OK

    public int UId;

    public string Player_Name;
 
    public int Rank;
    public int Level; //等級
    public int Status; //配對狀態  0: 未配對 1: 已配對
    public int Spouse;  //配對狀態  -1: 離婚/未配對 1:  丈夫 2:有錢的妻子 3:漂亮的妻子

    public string Image_Url;

    public string Country;

    public string Update_DateTime;
}
