using UnityEngine;

/// <summary>
/// Manager of the resource scene (sceneName[6] "Scene_ResourceManager"): gathering, the pub and
/// its mercenaries, the golden bell and the trade objects.
/// </summary>
public class ResourceManager : MonoBehaviour
{
    /// Golden-bell (pub master) step (src/MoveAndTalkUnit.cs:284).
    public int pubMasterStep;
    /// Pub mercenary being approached (src/PasserbySlaveAction.cs:235).
    public int nowTalkPubMNum;
    /// A recruit talk is pending (src/PasserbySlaveAction.cs:240).
    public bool isNowPub;

    private void Awake()
    {
        Single.Instance.resourceManager = this;
    }

    public void MercenaryMake(Vector3 pos)
    {
        throw new System.NotImplementedException("G — Gathering and the resource scene");
    }

    public void PubMercenaryTalkCall(int pub_num, int talk_num)
    {
        throw new System.NotImplementedException("G — Gathering and the resource scene");
    }

    public void PubMercenaryStateChange(int pub_num)
    {
        throw new System.NotImplementedException("G — Gathering and the resource scene");
    }

    public void GoldenBellCall()
    {
        throw new System.NotImplementedException("G — Gathering and the resource scene");
    }

    public void FamePointTradeCall(int type)
    {
        throw new System.NotImplementedException("G — Gathering and the resource scene");
    }

    public void RelicChangeCall(int type)
    {
        throw new System.NotImplementedException("G — Gathering and the resource scene");
    }

    public void GoldChangeCall()
    {
        throw new System.NotImplementedException("G — Gathering and the resource scene");
    }

    public void ItemBuyCall(int type)
    {
        throw new System.NotImplementedException("G — Gathering and the resource scene");
    }

    /// <summary>Tutorial step 4: the tool is equipped, point at a resource node (src/UI_QuickSlot.cs:464).</summary>
    public void TutoFingerActive()
    {
        throw new System.NotImplementedException("G — Gathering and the resource scene");
    }

    /// <summary>Moves the 3-D mercenary preview out of view while the compare panel is open (src/UI_SlaveBuy.cs:275).</summary>
    public void MercenaryUIModelOut()
    {
        throw new System.NotImplementedException("G — Gathering and the resource scene");
    }

    /// <summary>Brings the preview back (src/UI_SlaveBuy.cs:465).</summary>
    public void MercenaryUIModelIn()
    {
        throw new System.NotImplementedException("G — Gathering and the resource scene");
    }
}
