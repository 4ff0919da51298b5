// The console player's scene table: the scenes are not written, so each is built from its root components
// (the manager and the singletons whose Instance is set only in Awake); the rest appears as placeholders on lookup.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Scenes
{
    public static readonly Dictionary<string, Type[]> Table = new Dictionary<string, Type[]>
    {
        { "Title", new[] { typeof(TTitle_Manger) } },
        { "Introduction_Story", new[] { typeof(TIntroduction_Story_Manger) } },
        { "LoadGame", new[] { typeof(TLoadGame_Manger) } },
        { "Enemy_Illustrations", new[] { typeof(TEnemy_Illustrations_Manger), typeof(TEnemy_Illustrations_Image) } },
        { "GameStaff", new[] { typeof(TGameStaff_Manger) } },
        { "LeaderBoard", new[] { typeof(TLeaderBoard_Manger), typeof(TLeaderBoard_Image) } },
        { "ExitGame", new[] { typeof(TExitGame_Manger) } },
        { "Map0", new[] { typeof(TPlayer), typeof(TMapCells), typeof(TMapTops), typeof(TActTags), typeof(TActors), typeof(TMapDoors), typeof(TMapTreasures), typeof(TMapEvents), typeof(TMapAreas), typeof(TSearch_Ptr), typeof(TCameraFollow), typeof(TCameraFilter), typeof(TCircle_Mask), typeof(TControl_Plane), typeof(TStatus_Plane), typeof(TMap_Contect), typeof(TMapName), typeof(TBlood_Image), typeof(TAD_Plane), typeof(TText_Plane), typeof(TText_Anime_Image), typeof(TUsed_Items_Plane), typeof(TUsed_Items_Image), typeof(TUsed_Items_Text_Image), typeof(TStatus_Image), typeof(TBigmap_Image), typeof(TDungeons_Image), typeof(TShop_Plane), typeof(TTips_Plane), typeof(TTips_Items_Image), typeof(TOptions_Plane), typeof(TGuid_Window), typeof(TFights_Manger), typeof(TFights_Plane), typeof(TFights_Menu_Image), typeof(TFights_Enemy_Image), typeof(TFights_Items_Image), typeof(TFights_Text_Image), typeof(TFights_BackGround), typeof(TFights_LevelUp_SpriteRenderer), typeof(TGameOver_Image), typeof(TDie_Hit_Image), typeof(TMap_Manger) } },
        // Pages that no code loads, named here so they can be started directly.
        { "Finish_Story", new[] { typeof(TFinish_Story_Manger), typeof(TMask_Window) } },
        { "Staff", new[] { typeof(TStaff_Manger), typeof(TMask_Window) } },
    };

    // Inspector arrays of scene and prefab components, sized as their code indexes them.
    static readonly Dictionary<string, int> Arrays = new Dictionary<string, int>
    {
        { "TIntroduction_Story_Manger.Story_Sprite_ary", 5 },
        { "TIntroduction_Story_Manger.Text_Sprite_ary0", 4 },
        { "TIntroduction_Story_Manger.Text_Sprite_ary1", 4 },
        { "TIntroduction_Story_Manger.Text_Sprite_ary2", 4 },
        { "TIntroduction_Story_Manger.Text_Sprite_ary3", 4 },
        { "TIntroduction_Story_Manger.Text_Sprite_ary4", 4 },
        { "TGameStaff_Manger.Story_Sprite_ary", 6 },
        { "TNew_Player_Window.Actor_Sprite_ary", 4 },
        { "TLeaderBoard_Title_CellView.Winner_Sprite_ary", 2 },
        { "TLeaderBoard_Index_CellView.Winner_Sprite_ary", 2 },
        { "TMap_Manger.FX_Map_prefab_ary", 32 },
        { "TAsset_Data.MapCell_Sprite_ary", 240 },
        { "TDungeons_Image.MapCell_Sprite_ary", 2 },
        { "TDungeons_Image.Button_Sprite_ary", 2 },
        { "TDungeons_Image.Door_Sprite_ary", 4 },
        { "TBigmap_Image.Bigmap_Sprite_ary", 2 },
        { "TBigmap_Button.Frame_Sprite_ary", 2 },
        { "TBigmap_Button.Icon_Sprite_ary", 2 },
        { "TTips_Title_CellView.Check_Sprite_ary", 3 },
        { "TFights_Manger.FX_prefab_ary", 94 },
    };

    // Animation events of the missing clips: "Type.Method" -> seconds after the animator's state starts.
    static readonly Dictionary<string, float> Animation_Events = new Dictionary<string, float>
    {
        { "TGameOver_Image.OnAnime_Finish", 3f },
        { "TText_Anime_Image.OnAnime_Finish", 2f },
    };

    // Parts of scene and prefab content that sit inside another part (shown and hidden with it): name -> holder's name,
    // where the object looking them up has that holder (a save slot's Frame_Image).
    static readonly Dictionary<string, string> Holders = new Dictionary<string, string>
    {
        { "Menu_Text5", "Menu_Button5" },
        { "Menu_Text6", "Menu_Button6" },
        { "Sub_Level_Button", "Admin_Level_Image" },
        { "Add_Level_Button", "Admin_Level_Image" },
        { "Status_None_Button", "Admin_Group" },
        { "Status_Trigger_Button", "Admin_Group" },
        { "Status_OK_Button", "Admin_Group" },
        { "Status_Test_Button", "Admin_Group" },
        { "Fight_Menu_Text6", "Fight_Menu_Image6" },
        { "Slot_Image", "Frame_Image" },
        { "Name_Text", "Frame_Image" },
        { "Map_Text", "Frame_Image" },
        { "Level_Text", "Frame_Image" },
        { "DateTime_Text", "Frame_Image" },
        { "Load_Button", "Frame_Image" },
        { "Load_Text", "Frame_Image" },
        { "New_Text", "New_Button" },
    };

    // Where parts of unwritten content sit and their size, where the code reads them: the dungeon map's click area
    // (2048 x 2048, OnClick_Target) and the three places of the moon-sun-time window, where its stones start unturned.
    static readonly Dictionary<string, Rect> Layout = new Dictionary<string, Rect>
    {
        { "Dungeons_Image1", new Rect(0, 0, 2048, 2048) },
        { "Moon_Image", Place(0) },
        { "Sun_Image", Place(1) },
        { "Time_Image", Place(2) },
    };
    public static Rect Place(int n)
    {
        float a = 0.50265485f + n * Mathf.PI * 2f / 3f;
        return new Rect(200f * Mathf.Cos(a), 200f * Mathf.Sin(a), 100, 100);
    }

    // Scene content that no code finds by name (found by type, or only clicked): scene type -> (child, component) in it.
    static readonly Dictionary<Type, (string, Type)[]> Contents = new Dictionary<Type, (string, Type)[]>
    {
        { typeof(TBigmap_Image), new[] { 2, 4, 6, 10, 12, 13, 14, 16, 17, 20, 22, 23, 25, 30, 32, 35, 40, 43, 44, 46, 47, 48, 49, 50, 51, 52 }
            .Select(n => ("Map_Button" + n, typeof(TBigmap_Button))).ToArray() },
        { typeof(TDungeons_Image), new[] { ("Dungeons_Image1", typeof(TDungeons_Image1)) } },
    };

    public static void Install()
    {
        Engine.SceneBuilder = Build;
        foreach (KeyValuePair<string, int> kv in Arrays) Engine.InspectorArrays[kv.Key] = kv.Value;
        foreach (KeyValuePair<string, string> kv in Holders) Engine.PlaceholderHolders[kv.Key] = kv.Value;
        foreach (KeyValuePair<string, Rect> kv in Layout) Engine.PlaceholderLayout[kv.Key] = kv.Value;
        foreach (KeyValuePair<string, float> kv in Animation_Events) Engine.AnimationEvents[kv.Key] = kv.Value;
    }

    // Scene objects that sit inside another one (hidden with it): child type -> parent type.
    static readonly Dictionary<Type, Type> Parents = new Dictionary<Type, Type>
    {
        { typeof(TTips_Items_Image), typeof(TTips_Plane) },
        { typeof(TUsed_Items_Image), typeof(TUsed_Items_Plane) },
        { typeof(TUsed_Items_Text_Image), typeof(TUsed_Items_Plane) },
        { typeof(TStatus_Image), typeof(TUsed_Items_Plane) },
        { typeof(TBigmap_Image), typeof(TUsed_Items_Plane) },
        { typeof(TDungeons_Image), typeof(TUsed_Items_Plane) },
    };

    static bool Build(string name)
    {
        if (!Table.TryGetValue(name, out Type[] roots)) return false;
        Dictionary<Type, GameObject> made = new Dictionary<Type, GameObject>();
        foreach (Type t in roots)
        {
            GameObject go = Engine.CreatePlaceholder(t.Name);
            if (Parents.TryGetValue(t, out Type p) && made.ContainsKey(p)) go.transform.SetParent(made[p].transform, false);
            made[t] = go;
            if (Contents.TryGetValue(t, out (string, Type)[] parts))
                foreach ((string child, Type c) in parts) go.transform.Find(child).gameObject.AddComponent(c);
            go.AddComponent(t);
        }
        return true;
    }
}
