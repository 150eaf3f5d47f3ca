/// <summary>
/// itemData column numbers as LockerAction names them. LockerAction.TooltipRenew mirrors
/// InventoryAction.TooltipRenew, which reads the same columns as plain numbers
/// (src/InventoryAction.cs:124-160 against src/LockerAction.cs:122-162).
/// </summary>
public enum mItemIndex
{
    item_icon_atlas_num = 0,
    item_icon_sprite_num = 1,
    item_type = 2,
    item_desc_string_ary_num = 5,
    item_id_max = 6,
    item_grade = 7,
    item_info_num = 8,
    option_0 = 15,
    option_0_min = 16,
    option_1 = 17,
    option_1_min = 18,
    option_2 = 19,
    option_2_min = 20,
    option_3 = 21,
    option_3_min = 22,
}
