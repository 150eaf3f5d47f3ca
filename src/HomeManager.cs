using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Manager of the home scene (sceneName[4]): loads the home map of NowStayHomeNum over it (the
/// mentor's home during the tutorial, the player's own after the raid), places the player, and
/// opens the station the player reached: furnace, locker, anvil, workbench, alchemy table, forge,
/// skill stand; the arrows move items between the inventory and the furnace or locker.
/// </summary>
public class HomeManager : MonoBehaviour
{
    public UIWidget blackBack;
    public UISprite blackBack_Sprite;
    public Transform pcStartTR;

    public FurnaceAction furnaceAction;
    public LockerAction lockerAction;
    public UI_AnvilWorkbench ui_AnvilWorkbench;
    public GameObject itemSwapLeftBtn;
    public GameObject itemSwapRightBtn;

    public GameObject rareItemMakeWidgetObj;
    public UISprite rareItemIconSprite;
    public UILabel rareItemNameLabel;
    private IEnumerator Coru_RareItemOff;

    /// Written by the mentor's home map (src/SceneSC_FaberHome.cs:19).
    public SceneSC_FaberHome faberHome;

    /// Forge: true while the origin item is being picked (src/InventoryAction.cs:256).
    public bool isNowOriginSelect;
    public int forgeHaveOrigineItemId;

    /// The anvil in use; the PC's hammering moves the hit effect onto it (src/PCAction.cs:689-693).
    public HitAction nowSelectAnvilHitAction;

    /// Tutorial pointer to the anvil (steps 6-7), hidden when the anvil opens.
    public GameObject tutoFinger10;

    /// Skill stand: its panel and the list of the PC's skills with their levels.
    public GameObject skillManageWidgetObj;
    public UILabel skillListLabel;

    /// The station open now (ObjBaseInfo.ObjType), -1 none.
    private int nowOpenObjType = -1;
    private readonly Vector3 panelIdlePos = new Vector3(-2000f, 0f, 0f);

    private void Awake()
    {
        Single.Instance.homeManager = this;
    }

    void Start()
    {
        GameManager gameManager = Single.Instance.gameManager;
        Single.Instance.playerPrefManager.soundManagerObj.SetActive(true);
        furnaceAction.transform.localPosition = panelIdlePos;
        lockerAction.transform.localPosition = panelIdlePos;
        ItemSwapBtnStateChange(true, false);
        ItemSwapBtnStateChange(false, false);

        SceneManager.LoadSceneAsync(Single.Instance.gameData.sceneName[SPrefs.GetInt("NowStayHomeNum")], LoadSceneMode.Additive);

        gameManager.SceneEnter(pcStartTR.position, 0);
        gameManager.CurrencyUIRenew(0, 0);

        StartCoroutine(FadeOut());
    }

    /// <summary>The scene's fade (GameManager.SceneFadeOut), then the mentor's greeting at the start of the tutorial.</summary>
    IEnumerator FadeOut()
    {
        yield return StartCoroutine(Single.Instance.gameManager.SceneFadeOut(blackBack, blackBack_Sprite));

        // The tutorial begins in the mentor's home: his greeting sends the player out to gather.
        if (Single.Instance.gameManager.isNowTutorial && Single.Instance.gameManager.tutorialStepNum <= 3)
        {
            Single.Instance.gameManager.TalkEvent(10);
        }
    }

    /// <summary>Opens the station the player reached (PCAction's arrival in scene 4).</summary>
    public void HoldObjCall(int obj_type, int obj_num)
    {
        GameManager gameManager = Single.Instance.gameManager;
        StationOpen(obj_type);

        switch ((ObjBaseInfo.ObjType)obj_type)
        {
            case ObjBaseInfo.ObjType.furnace:
                gameManager.invenUIWidget.transform.localPosition = gameManager.uiActiveLeftPos;
                furnaceAction.transform.localPosition = Vector3.zero;
                furnaceAction.FurnaceDataIni(obj_num, true);
                break;
            case ObjBaseInfo.ObjType.locker:
                gameManager.invenUIWidget.transform.localPosition = gameManager.uiActiveLeftPos;
                lockerAction.transform.localPosition = Vector3.zero;
                lockerAction.LokerDataIni(obj_num, true);
                break;
            case ObjBaseInfo.ObjType.anvil:
                nowSelectAnvilHitAction = AnvilHitAction(obj_num);
                ui_AnvilWorkbench.MeOpen(0);
                break;
            case ObjBaseInfo.ObjType.workbench:
                ui_AnvilWorkbench.MeOpen(1);
                break;
            case ObjBaseInfo.ObjType.alche:
                ui_AnvilWorkbench.MeOpen(2);
                break;
            case ObjBaseInfo.ObjType.forge:
                ForgeOpen(obj_num);
                break;
        }
    }

    /// <summary>A station opens: world taps stop and the HUD makes room for its panel.</summary>
    private void StationOpen(int obj_type)
    {
        GameManager gameManager = Single.Instance.gameManager;
        gameManager.isNowObjSelect = false;
        Single.Instance.soundManager.ChaSoundCall(11, false);
        gameManager.GlobalBottomUIOnOff(false);
        gameManager.QuickSlotUIOnOff(false);
        gameManager.ui_Currency.ResetPosition(2);
        ItemSwapBtnStateChange(true, false);
        ItemSwapBtnStateChange(false, false);
        nowOpenObjType = obj_type;
    }

    /// <summary>The HitAction of the anvil numbered obj_num in the home map (tagged "Anvil").</summary>
    private HitAction AnvilHitAction(int obj_num)
    {
        foreach (GameObject anvil in GameObject.FindGameObjectsWithTag("Anvil"))
        {
            if (anvil.GetComponent<ObjBaseInfo>().myObjNum == obj_num)
            {
                return anvil.GetComponent<HitAction>();
            }
        }
        return null;
    }

    /// <summary>
    /// The forge changes mercenary weapons: the inventory comes in beside it and the player first
    /// picks the weapon to change (isNowOriginSelect); InventoryAction.SlotTouch then takes only
    /// mercenary weapons, and after the pick only weapons of the same kind as forgeHaveOrigineItemId.
    /// </summary>
    private void ForgeOpen(int obj_num)
    {
        GameManager gameManager = Single.Instance.gameManager;
        gameManager.isNowForgeOpen = true;
        isNowOriginSelect = true;
        forgeHaveOrigineItemId = 0;
        gameManager.invenUIWidget.transform.localPosition = gameManager.uiActiveLeftPos;
        gameManager.inventoryAction.SelectIni();
        gameManager.inventoryAction.InventoryUIRenew();
    }

    /// <summary>The skill stand (PCAction, object type 10): the PC's skills, each named one with its
    /// level.</summary>
    public void SkillManageOpen()
    {
        GameManager gameManager = Single.Instance.gameManager;
        StationOpen((int)ObjBaseInfo.ObjType.skillStand);
        string[] skill_name = Single.Instance.textData.pcSkillName[gameManager.nowLanguageType];
        string skill_list = string.Empty;
        for (int i = 0; i < gameManager.pcSkillLevel.Length && i < skill_name.Length; i++)
        {
            if (skill_name[i] != null)
            {
                skill_list += skill_name[i] + " Lv " + gameManager.pcSkillLevel[i] + "\n";
            }
        }
        skillListLabel.text = skill_list.TrimEnd('\n');
        skillManageWidgetObj.SetActive(true);
    }

    /// <summary>
    /// The close button of the stations, also pressed by the furnace and the anvil once crafting
    /// started: the open station hands its work over and goes, and the HUD comes back.
    /// </summary>
    public void CommonUIClose()
    {
        GameManager gameManager = Single.Instance.gameManager;
        switch ((ObjBaseInfo.ObjType)nowOpenObjType)
        {
            case ObjBaseInfo.ObjType.furnace:
                furnaceAction.FurnaceClose();
                furnaceAction.transform.localPosition = panelIdlePos;
                break;
            case ObjBaseInfo.ObjType.locker:
                lockerAction.transform.localPosition = panelIdlePos;
                break;
            case ObjBaseInfo.ObjType.anvil:
            case ObjBaseInfo.ObjType.workbench:
            case ObjBaseInfo.ObjType.alche:
                ui_AnvilWorkbench.MeClose();
                break;
            case ObjBaseInfo.ObjType.forge:
                gameManager.isNowForgeOpen = false;
                isNowOriginSelect = false;
                break;
            case ObjBaseInfo.ObjType.skillStand:
                skillManageWidgetObj.SetActive(false);
                break;
        }
        nowOpenObjType = -1;
        ItemSwapBtnStateChange(true, false);
        ItemSwapBtnStateChange(false, false);
        gameManager.invenUIWidget.transform.localPosition = gameManager.invenUIIdlePos;
        gameManager.inventoryAction.SelectIni();
        gameManager.ObjSelectDelayTrueCall();
        gameManager.GlobalBottomUIOnOff(true);
        gameManager.QuickSlotUIOnOff(true);
        gameManager.ui_Currency.ResetPosition(0);
    }

    /// <summary>Shows or hides the arrow that moves items to the left (inventory) or right (station).</summary>
    public void ItemSwapBtnStateChange(bool is_left, bool is_active)
    {
        if (is_left)
        {
            itemSwapLeftBtn.SetActive(is_active);
        }
        else
        {
            itemSwapRightBtn.SetActive(is_active);
        }
    }

    /// <summary>The left arrow: the items selected in the open furnace or locker go into the
    /// inventory; what does not fit stays where it was.</summary>
    public void ItemSwapToLeft()
    {
        bool is_furnace = nowOpenObjType == (int)ObjBaseInfo.ObjType.furnace;
        if (!is_furnace && nowOpenObjType != (int)ObjBaseInfo.ObjType.locker)
        {
            return;
        }
        ArrayList move_items = is_furnace ? furnaceAction.GetSelectItemList() : lockerAction.GetSelectItemList();
        if (move_items.Count == 0)
        {
            return;
        }
        Single.Instance.soundManager.ChaSoundCall(13, false);
        if (is_furnace)
        {
            furnaceAction.MoveItemDel(false);
        }
        else
        {
            lockerAction.MoveItemDel(false);
        }

        InventoryAction inventory = Single.Instance.gameManager.inventoryAction;
        ArrayList rest_items = inventory.ItemAddCall(move_items, true);
        if (rest_items.Count > 0)
        {
            StationItemAdd(rest_items);
            Single.Instance.gameManager.BrieflyMessageCall(49, 50);
        }
        else if (is_furnace)
        {
            furnaceAction.FurnaceUIRenew();
        }
        else
        {
            lockerAction.LockerUIRenew();
        }
        inventory.SelectIni();
    }

    /// <summary>The right arrow: the items selected in the inventory go into the open furnace or
    /// locker; what does not fit goes back into the inventory.</summary>
    public void ItemSwapToRight()
    {
        InventoryAction inventory = Single.Instance.gameManager.inventoryAction;
        ArrayList move_items = inventory.GetSelectItemList();
        if (move_items.Count == 0 || (nowOpenObjType != (int)ObjBaseInfo.ObjType.furnace && nowOpenObjType != (int)ObjBaseInfo.ObjType.locker))
        {
            return;
        }
        Single.Instance.soundManager.ChaSoundCall(13, false);
        inventory.MoveItemDel(false);

        ArrayList rest_items = StationItemAdd(move_items);
        if (rest_items.Count > 0)
        {
            inventory.ItemAddCall(rest_items, true);
        }
        else
        {
            inventory.InventoryUIRenew();
        }
    }

    /// <summary>Puts items (id, number, ...) into the open furnace or locker; returns what did not fit.</summary>
    private ArrayList StationItemAdd(ArrayList add_items)
    {
        if (nowOpenObjType == (int)ObjBaseInfo.ObjType.furnace)
        {
            return furnaceAction.ItemAddCall(add_items);
        }
        return lockerAction.ItemAddCall(add_items);
    }

    /// <summary>Shows, for two seconds, a crafted item that came out with a bonus grade.</summary>
    public void RareItemMakeUIOutput(int item_id, int item_num)
    {
        GameData gameData = Single.Instance.gameData;
        int base_id = gameData.GetItemDataRow(item_id);
        rareItemIconSprite.atlas = gameData.itemIconAtlas[gameData.itemData[base_id][0]];
        rareItemIconSprite.spriteName = gameData.itemData[base_id][1].ToString();
        rareItemNameLabel.text = Single.Instance.textData.itemName[Single.Instance.gameManager.nowLanguageType][base_id]
            + " +" + Mathf.RoundToInt(gameData.GetMItemAddRate(item_id) * 100f) + "% x" + item_num;
        rareItemNameLabel.color = gameData.gradeColor[gameData.GetMItemGrade(item_id)];
        rareItemMakeWidgetObj.SetActive(true);
        if (Coru_RareItemOff != null)
        {
            StopCoroutine(Coru_RareItemOff);
        }
        Coru_RareItemOff = RareItemOff();
        StartCoroutine(Coru_RareItemOff);
    }

    IEnumerator RareItemOff()
    {
        yield return new WaitForSeconds(2f);
        rareItemMakeWidgetObj.SetActive(false);
        Coru_RareItemOff = null;
    }
}
