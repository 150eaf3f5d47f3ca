/// <summary>
/// itemData column numbers as UI_AnvilWorkbench names them; the same columns other files read as
/// plain numbers. Options are (index, value) pairs from OPTION_1_INDEX on
/// (src/UI_AnvilWorkbench.cs:605-609), as InventoryAction reads [15]/[16], [17]/[18], ...
/// </summary>
public enum ItemDataIndex
{
    ICON_INDEX = 0,
    ICON_NUM = 1,
    TYPE = 2,
    EXPLAIN = 5,
    GRADE = 7,
    /// Skill granted by the item, -1 none (src/UI_AnvilWorkbench.cs:617). No file reads column 12
    /// as a plain number.
    DONATE_SKILL_INDEX = 12,
    OPTION_1_INDEX = 15,
    OPTION_1_VALUE = 16,
}
