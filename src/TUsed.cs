/*
 * Defines plain record classes that only hold public fields, with no methods or checks. Most pair
 * an Id with a Name, and some add a Count or an int Value.
 */
using UnityEngine;

    // 使用する武器
public class TUsed_Arms
{                  
    public int Id;
    public string Name;
    public int Count;
    public int Value;
}
// 使用する防具
public class TUsed_Armor{    
    public int Id;
    public string Name;
    public int Count;
    public int Value;
}
// 重ねて使用できるアイテム
public class TUsed_Item{    
    public int Id;
    public string Name;
    public int Count;
}
// 使用する内功
public class TUsed_Internal_Forces{    
    public int Id;
    public string Name;
    public int Value;
}
// 使用する内功
public class TUsed_Internal_Forces_Title
{
    public int Id;
    public string Name;
}
// 使用する内功(見出し表示をする)
public class TUsed_Internal_Forces_Foot
{   
}
// MP使用（効果も）
public class TUsed_Forces
{    
    public int Id;
    public string Name;
}
// 使用する技
public class TUsed_Moves
{    
    public int Id;
    public string Name;
    public int Value;
}

    // 主人公能力
public class TPlayer_Status{    
    public int Id;
    public string Name;
    /// <summary>
    /// Value is a string here, unlike the int Value fields in the other classes.
    /// </summary>
    public string Value;
}
// 敵管理
public class TAdmin_Enemy{    
    public int Id;
    public string Name;
    /// <summary>
    /// Holds three fixed enemy number fields and a Bgm_No. The class itself puts no limit or
    /// meaning on their values.
    /// </summary>
    public int Enemy_No_0;
    public int Enemy_No_1;
    public int Enemy_No_2;
    public int Bgm_No;
}
// ロード＆セーブ
public class TAdmin_LoadSave{    
    public int Id;
    public string Name;
}
