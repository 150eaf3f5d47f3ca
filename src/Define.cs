namespace ChannelDefence
{
    /// <summary>
    /// Item table names used by UI_QuickSlot (src/UI_QuickSlot.cs:5). E_ItemData values are column
    /// numbers of GameData.itemData[id][col], the same columns other files read as plain numbers.
    /// </summary>
    public static class Define
    {
        public enum E_ItemData
        {
            /// Icon atlas index into GameData.itemIconAtlas (raw [0] in 9 files).
            IconAtlasNum = 0,
            /// Icon sprite name (raw [1]).
            IconSpriteNum = 1,
            /// Item type: 1 tool/weapon, 7 use item (raw [2], e.g. src/TownManager.cs, src/InventoryAction.cs).
            ItemType = 2,
            /// Cool-down group + 100 (src/UI_QuickSlot.cs:690, 729). Column 3 is the scroll kind,
            /// 100-111, for every use item (src/PCAction.cs:915 switches on it), and 0-23 for
            /// tools and weapons, which therefore get no group.
            ItemGroupID = 3,
            /// 0 = may not go into the quick slot (src/UI_QuickSlot.cs:284); the same 0/1 trade flag
            /// that the stand reads as raw [4] (src/TownManager.cs:426).
            IsChange = 4,
            /// Largest stack per slot (raw [6] in FurnaceAction, InventoryAction, UI_Stand).
            Variance4 = 6,
            /// Cool-down in seconds of a use item (src/UI_QuickSlot.cs:367, 422, 733). No file reads
            /// column 13 as a plain number.
            Variance7 = 13,
        }

        public enum E_ItemType
        {
            /// Tools and weapons, equipped from the quick slot.
            Weapon = 1,
            /// Use items.
            Use = 7,
        }
    }
}
