using UnityEngine;

/// <summary>
/// MapBasic 地圖資料
/// </summary>
public class TMap_Data
{
    /// <summary>
    /// Plain record: the numbers default to 0 and Name to null.
    /// </summary>
    public int Id = 0;  //編號
    public string Name;
    public int Bgm_No = 0;
    public int Type = 0;

    public TMap_Data()
    {

    }
}
