// The console player's scene table: the scenes are not written, so each is built from its root components
// (the manager and the singletons whose Instance is set only in Awake); the rest appears as placeholders on lookup.
using System;
using System.Collections.Generic;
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
        { "Map0", new Type[0] },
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
    };

    public static void Install()
    {
        Engine.SceneBuilder = Build;
        foreach (KeyValuePair<string, int> kv in Arrays) Engine.InspectorArrays[kv.Key] = kv.Value;
    }

    static bool Build(string name)
    {
        if (!Table.TryGetValue(name, out Type[] roots)) return false;
        foreach (Type t in roots) Engine.CreatePlaceholder(t.Name).AddComponent(t);
        return true;
    }
}
