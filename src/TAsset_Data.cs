using UnityEngine;

public class TAsset_Data : MonoBehaviour
{
    static TAsset_Data FInstance;

    public Sprite[] MapCell_Sprite_ary;

    Sprite[] FActor_Sprite_ary;

    int FIndex;

    public static TAsset_Data Instance
    {
        get
        {
            if (FInstance == null)
            {
                TAsset_Data tmp = Resources.Load<TAsset_Data>("map/Asset_Data");
                FInstance = Instantiate(tmp) as TAsset_Data;
                FInstance.name = "Asset_Data";
                DontDestroyOnLoad(FInstance);
            }

            return FInstance;
        }
    }

    public Sprite Get_Actor_Sprite(int _idx)
    {
        if (FActor_Sprite_ary == null)
        {
            FActor_Sprite_ary = new Sprite[129 * 9];
        }

        if (_idx < 0 || _idx >= FActor_Sprite_ary.Length)
        {
            return null;
        }
        else
        {
            if (FActor_Sprite_ary[_idx] == null)
            {
                FActor_Sprite_ary[_idx] = Resources.Load<Sprite>(string.Format("actor/Actor{0:000}_{1:00}", _idx / 9, _idx%9));
            }

            return FActor_Sprite_ary[_idx];
        }
    }

    [ContextMenu("Sort MapCell Sprite Array")]
    void Sort_MapCell_Sprite_ary()
    {
        System.Array.Sort(MapCell_Sprite_ary, (Sprite a, Sprite b) =>
        {
            return string.Compare(a.name, b.name);
        });

#if UNITY_EDITOR

        for (int i = 0; i < MapCell_Sprite_ary.Length; i++)
        {
            UnityEditor.EditorUtility.SetDirty(MapCell_Sprite_ary[i]);
        }
#endif
    }

    void Awake()
    {
        FActor_Sprite_ary = new Sprite[129 * 9];
    }

    // Use this for initialization
    void Start()
    {
	
    }
	
    // Update is called once per frame
    void Update()
    {
        if (FIndex <= 120)
        {
            for (int i = 0; i < 9; i++)
            {
                Get_Actor_Sprite(FIndex * 9 + i);
            }
        
            FIndex++;
        }
    }
}
