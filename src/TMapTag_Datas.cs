/*
 * Loads every map tag position once, on first use of the lazy Instance, and serves them by map and
 * tag number. The constructor scans sections Map0 to Map63 and keys 0 to 99, storing each X,Y pair
 * under a "map-tag" string key; Get returns null for tags that were never loaded.
 */
using UnityEngine;
using System.Collections.Generic;

//* 地圖標記（傳送點）的位置
public class TMapTag_Data
{
    public int MapNo;
    public int Id;
    public float X;
    public float Y;
}

public class TMapTag_Datas
{
    //  Singleton  
    private static TMapTag_Datas FInstance;
    public static TMapTag_Datas Instance
    {
        get
        {
            if (FInstance == null) FInstance = new TMapTag_Datas();
            return FInstance;
        }
    }

    //Members  
    private readonly Dictionary<string, TMapTag_Data> FDict;

    //  Constructor：map/data/MapTags 的 [MapN] 區段，每行 標記=X,Y  
    public TMapTag_Datas()
    {
        FDict = new Dictionary<string, TMapTag_Data>();

        TextAsset text = Resources.Load<TextAsset>("map/data/MapTags");
        IniFile ini_file = new IniFile();
        ini_file.Load(text, false);
        for (int map_no = 0; map_no < 64; map_no++)
        {
            IniFile.IniSection sect = ini_file.GetSection(string.Format("Map{0}", map_no));
            if (sect == null) continue;
            for (int tag_id = 0; tag_id < 100; tag_id++)
            {
                string value = ini_file.GetValue_AsString(string.Format("Map{0}", map_no), tag_id.ToString(), string.Empty);
                string[] xy = value.Split(',');
                // An empty or missing value splits into one part, and anything other than exactly
                // two parts is skipped; non-numeric parts make float.Parse throw.
                if (xy.Length != 2) continue;
                TMapTag_Data item = new TMapTag_Data();
                item.MapNo = map_no;
                item.Id = tag_id;
                item.X = float.Parse(xy[0], System.Globalization.CultureInfo.InvariantCulture);
                item.Y = float.Parse(xy[1], System.Globalization.CultureInfo.InvariantCulture);
                FDict[Key(map_no, tag_id)] = item;
            }
        }
    }

    static string Key(int _map_no, int _tag_id)
    {
        // Map 3, tag 7 gives the key "3-7".
        return string.Format("{0}-{1}", _map_no, _tag_id);
    }

    //* 沒有此標記則傳回 null
    public TMapTag_Data Get(int _map_no, int _tag_id)
    {
        TMapTag_Data item;
        return FDict.TryGetValue(Key(_map_no, _tag_id), out item) ? item : null;
    }
}
