//* 遊戲資料的列舉（地圖編號、區域種類、道具編號）
public static class TData
{
    //* 地圖編號：值 = 名稱中的數字
    public enum TMap
    {
        /// <summary>
        /// Each member's value equals the number in its name. Numbers with no member, such as 3 or
        /// 16, can still be cast to TMap but have no name.
        /// </summary>
        Map0_World = 0,
        Map1_Table_Room = 1,
        Map2_House_1F = 2,
        Map4_Ruins_1F = 4,
        Map5_Boss_1F = 5,
        Map6_Sniper_1F = 6,
        Map7_Maze_1F = 7,
        Map8_Maze_2F = 8,
        Map9_Maze_3F = 9,
        Map10_City = 10,
        Map11_City = 11,
        Map12_City = 12,
        Map13_Ruins_Outside = 13,
        Map14_Ruins_1F = 14,
        Map15_Ruins_2F = 15,
        Map17_Ruins_3F = 17,
        Map20_Big = 20,
        Map21_Big_Chamber = 21,
        Map22_Big_Chamber = 22,
        Map23_Big_Chamber = 23,
        Map26_Mountain = 26,
        Map29_Sky_City_1F = 29,
        Map34_Begonia = 34,
        Map37_Smoky_Waste = 37,
        Map38_Smoky_Waste = 38,
        Map39_Smoky_Waste = 39,
        Map40_Smoky_Waste = 40,
        Map41_Smoky_Waste = 41,
        Map42_Smoky_Waste = 42,
        Map43_Begonia = 43,
        Map44_Begonia = 44,
        Map45_A_Room = 45,
        Map46_Mool_House = 46,
        Map47_Mool_House_B1 = 47,
        Map48_Voice_House = 48,
        Map49_Begonia = 49,
        Map50_World3 = 50,
        Map51_World3 = 51,
        Map52_Egypt = 52,
    }

    //* 地圖區域（TMapArea.Type）
    public static class TArea
    {
        /// <summary>
        /// The values are fixed integers, and 3 and 4 are deliberately left without members, so a
        /// new member must not reuse them.
        /// </summary>
        public enum AreaType
        {
            Trigger = 0,    // 觸發劇情
            Encounter = 1,  // 奇遇（事件55）
            Poison = 2,     // 毒氣
            // 3, 4: 內功11 跳躍點 → 大地圖標記82、89（TUsed_Items_Image Check_In_MapArea_Type(3)、(4)）
            Boat = 5,       // 船
            Grass = 6,      // 草叢：隨機遇敵
        }
    }

    //* 道具編號
    public enum TItem
    {
        /// <summary>
        /// The value is the item id. TFights_Manger treats item 23 as a poison cure that consumes
        /// no item.
        /// </summary>
        Item23_Gas_Mask = 23,
    }
}
