using UnityEngine;

/// <summary>
/// Manager of the camp (sceneName[9] "Scene_PCCamp0"): mercenary management, item compare and
/// combine, the package box.
/// </summary>
public class PCCampManager : MonoBehaviour
{
    /// Combine: packed id of the origin item, at least 3 digits (src/InventoryAction.cs:220).
    public int forgeHaveOrigineItemId;
    /// Selected mercenary, an index into gameManager.slaveModelData (src/InventoryAction.cs:889).
    public int nowSelectSlaveNum;

    private void Awake()
    {
        Single.Instance.pcCampManager = this;
    }

    public void ItemCompareCall(int item_id)
    {
        throw new System.NotImplementedException("J — Mercenaries");
    }

    public void ItemCompareClose()
    {
        throw new System.NotImplementedException("J — Mercenaries");
    }

    public void CombineHaveItemRenew()
    {
        throw new System.NotImplementedException("J — Mercenaries");
    }

    public void CombineHaveItemClear()
    {
        throw new System.NotImplementedException("J — Mercenaries");
    }

    /// <summary>The PC reached the package box (src/PCAction.cs:436).</summary>
    public void PackAgeCall()
    {
        throw new System.NotImplementedException("J — Mercenaries");
    }
}
