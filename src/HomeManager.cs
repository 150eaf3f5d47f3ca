using UnityEngine;

/// <summary>
/// Manager of the home scene (sceneName[4] "Scene_HomeManager") with its home map loaded over it:
/// opens the furnace, locker, anvil and workbench the PC reaches, and restores the HUD after.
/// </summary>
public class HomeManager : MonoBehaviour
{
    /// The mentor's home map registers itself here from its Start (src/SceneSC_FaberHome.cs:19).
    public SceneSC_FaberHome faberHome;

    /// Forge: true while the origin item is being picked (src/InventoryAction.cs:256).
    public bool isNowOriginSelect;
    /// Forge: packed id of the origin item, at least 3 digits (src/InventoryAction.cs:259).
    public int forgeHaveOrigineItemId;

    /// The anvil in use; the PC's anvil swing hits it (src/PCAction.cs:686-690). Null when none.
    public HitAction nowSelectAnvilHitAction;

    /// Tutorial pointer hidden when the anvil UI opens (src/UI_AnvilWorkbench.cs:142-152).
    public GameObject tutoFinger10;

    /// <summary>
    /// Registers in Awake, before any Start, because the home map's SceneSC_FaberHome writes into
    /// homeManager from its Start.
    /// </summary>
    private void Awake()
    {
        Single.Instance.homeManager = this;
    }

    /// <summary>The PC reached a home object (ObjBaseInfo.ObjType, src/PCAction.cs:479).</summary>
    public void HoldObjCall(int obj_type, int obj_num)
    {
        throw new System.NotImplementedException("D — Home");
    }

    /// <summary>The PC reached the skill stand (src/PCAction.cs:440).</summary>
    public void SkillManageOpen()
    {
        throw new System.NotImplementedException("D — Home");
    }

    /// <summary>Closes the open work panel once crafting starts (src/FurnaceAction.cs:583, 626; src/UI_AnvilWorkbench.cs:816).</summary>
    public void CommonUIClose()
    {
        throw new System.NotImplementedException("F — Home crafting");
    }

    /// <summary>Shows or hides the left or right "move items" arrow (src/FurnaceAction.cs:708; src/LockerAction.cs:374; src/InventoryAction.cs:325).</summary>
    public void ItemSwapBtnStateChange(bool is_left, bool is_active)
    {
        throw new System.NotImplementedException("F — Home crafting");
    }

    /// <summary>Pop-up for a crafted item with a bonus grade (src/InventoryAction.cs:698).</summary>
    public void RareItemMakeUIOutput(int item_id, int item_num)
    {
        throw new System.NotImplementedException("F — Home crafting");
    }
}
