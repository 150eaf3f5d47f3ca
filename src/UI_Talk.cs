using System.Collections;
using UnityEngine;

/// <summary>
/// The PC's talk frame (prefab gameManager.pcTalkFrameOrg), fetched by PCAction
/// (src/PCAction.cs:109): crafting progress, the auto-battle icon and the "items obtained" pop-up
/// over the PC.
/// </summary>
public class UI_Talk : MonoBehaviour
{
    /// Set when auto battle is already on as the PC is built (src/PCAction.cs:147).
    public bool isnowAuto;

    /// Crafting progress over the PC (src/PCAction.cs:584-633, 670).
    public GameObject itemMakeWidgetObj;
    public UISprite itemMakeIconSprite;
    public UILabel itemMakeNumLabel;
    public UISlider itemMakeSlider;

    public void AutoBattleIconOnOff(bool is_on)
    {
        throw new System.NotImplementedException("D — Home");
    }

    /// <summary>items: [id, count, id, count, ...] as boxed ints (src/PCAction.cs:821, 1269).</summary>
    public void GetItemOn(ArrayList items)
    {
        throw new System.NotImplementedException("D — Home");
    }
}
