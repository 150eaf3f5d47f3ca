using System.Collections;
using UnityEngine;

/// <summary>
/// The frame over the player character (root of the UI_TalkFrame_PC prefab): the crafting
/// progress widget, the auto-battle icon and the "obtained items" pop-up. PCAction reads the
/// speech bubble's children itself.
/// </summary>
public class UI_Talk : MonoBehaviour
{
    /// Set when auto battle is already on as the PC is set up (src/PCAction.cs:147).
    public bool isnowAuto;

    public GameObject itemMakeWidgetObj;
    public UISprite itemMakeIconSprite;
    public UILabel itemMakeNumLabel;
    public UISlider itemMakeSlider;

    public GameObject autoBattleIconObj;
    public GameObject getItemWidgetObj;
    public UILabel getItemLabel;
    private IEnumerator Coru_GetItemOff;

    public void AutoBattleIconOnOff(bool is_on)
    {
        isnowAuto = is_on;
        autoBattleIconObj.SetActive(is_on);
    }

    /// <summary>Shows the obtained items, given as [id, count, id, count, ...], for two seconds.</summary>
    public void GetItemOn(ArrayList items)
    {
        string text = string.Empty;
        for (int i = 0; i + 1 < items.Count; i += 2)
        {
            int item_id = (int)items[i];
            int base_id = Single.Instance.gameData.GetItemDataRow(item_id);
            text += (text.Length > 0 ? ", " : "") + Single.Instance.textData.itemName[Single.Instance.gameManager.nowLanguageType][base_id] + " x" + (int)items[i + 1];
        }
        getItemLabel.text = text;
        getItemWidgetObj.SetActive(true);
        if (Coru_GetItemOff != null)
        {
            StopCoroutine(Coru_GetItemOff);
        }
        Coru_GetItemOff = GetItemOff();
        StartCoroutine(Coru_GetItemOff);
    }

    IEnumerator GetItemOff()
    {
        yield return new WaitForSeconds(2f);
        getItemWidgetObj.SetActive(false);
        Coru_GetItemOff = null;
    }
}
