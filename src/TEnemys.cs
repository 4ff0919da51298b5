/*
 * Loads enemy names once, on first use of TEnemys.Instance, and looks them up by number.
 */
using UnityEngine;
using System.Collections.Generic;

public class TEnemy
{
    public int No;
    public string Name;

    //旗標紀錄值
    public int Flag;

    public TEnemy(int _no)
    {
        No = _no;
    }
}

public class TEnemys
{
    //  Singleton  
    private static TEnemys FInstance;
    public static TEnemys Instance
    {
        get
        {
            if (FInstance == null) FInstance = new TEnemys();
            return FInstance;
        }
    }

    //Members  
    private readonly List<TEnemy> FItems;
    public List<TEnemy> Items
    {
        get { return FItems; }
    }

    //  Constructor  
    public TEnemys()
    {
        //  List  
        FItems = new List<TEnemy>();

        TextAsset text = Resources.Load<TextAsset>("map/data/zh_TW/enemys");
        IniFile ini_file = new IniFile();
        ini_file.Load(text, false);
        int row_no = 0;
        // Reads sections "01", "02", ... in order and stops at the first missing one, so a gap
        // ends the list; row 3 reads section "03" and gets No 3.
        while (true)
        {
            row_no++;
            string sect_no = string.Format("{0:00}", row_no);
            IniFile.IniSection sect = ini_file.GetSection(sect_no);
            if (sect == null) break;

            TEnemy item = new TEnemy(row_no);
            // A missing Name falls back to the section label, e.g. "03".
            item.Name = ini_file.GetValue_AsString(sect_no, "Name", sect_no);
            FItems.Add(item);
        }
    }

    //取得資料
    public TEnemy Get_Data(int _no)
    {
        // Linear search by No; returns null when no enemy has that number.
        TEnemy result = null;
        for (int i = 0; i < FItems.Count; i++)
        {
            if (FItems[i].No == _no)
            {
                result = FItems[i];
                break;
            }
        }
        return result;
    }
}
