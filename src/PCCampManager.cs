using System.Collections;
using UnityEngine;

/// <summary>
/// Manager of the camp (sceneName[9] "Scene_PCCamp0", and sceneName[3] "Scene_Camp"): the hired
/// mercenaries stand at their points or rest in their chairs (SlaveAction_Town); a tapped one is
/// managed beside the inventory: its look (SlaveAction_UI) and values, rest, items given from the
/// inventory (weapon, ring, skill books: slaveStateData [12]..[15]) through the compare panel, and
/// the combine panel for its weapon. The package box hands out the packages of GameManager.PackageAdd.
/// </summary>
public class PCCampManager : MonoBehaviour
{
    public UIWidget blackBack;
    public UISprite blackBack_Sprite;
    public Transform pcStartTR;

    /// Per slot: the chair it rests in and the point it stands at otherwise.
    public Transform[] chairTR = new Transform[12];
    public Transform[] idlePointTR = new Transform[12];
    /// The camp's mercenaries by slot, made at the start.
    public SlaveAction_Town[] slaveAction = new SlaveAction_Town[12];

    [Header("용병 관리 UI")]
    public Transform mercenaryManageTr;
    public Transform slaveUIModelTr;
    private GameObject slaveUIModel;
    public UILabel mNameLabel;
    public UILabel mGradeLabel;
    public UILabel mLevelLabel;
    public UILabel mConditionLabel;
    public UILabel mAttackLabel;
    public UILabel mDefenceLabel;
    public UILabel mHPLabel;
    public UILabel mStrLabel;
    public UILabel mDexLabel;
    public UILabel mHeaLabel;
    public UILabel mIntLabel;
    public UILabel mWisLabel;
    /// Weapon, ring and the two skill books (slaveStateData [12]..[15]).
    public UILabel[] mEquipNameLabel = new UILabel[4];

    [Header("아이템 비교 UI")]
    public Transform itemCompareTR;
    public UILabel cL_ItemNameLabel;
    public UILabel cL_ItemTypeLabel;
    public UILabel cL_ItemInfoLabel;
    public UILabel cR_ItemNameLabel;
    public UILabel cR_ItemTypeLabel;
    public UILabel cR_ItemInfoLabel;
    public UILabel equipChangeBtnLabel;
    private int compareItemID;
    private int compareSlotNum;

    [Header("합성 UI")]
    public Transform combineTR;
    public UILabel combineOriginLabel;
    public UILabel[] combineItemNameLabel = new UILabel[4];

    /// Combine: packed id of the origin item, at least 3 digits (src/InventoryAction.cs:220): the
    /// selected mercenary's weapon.
    public int forgeHaveOrigineItemId;
    /// Selected mercenary, an index into gameManager.slaveModelData (src/InventoryAction.cs:889).
    public int nowSelectSlaveNum;

    private Vector3 panelIdlePos = new Vector3(3000f, 0f, 0f);

    private void Awake()
    {
        Single.Instance.pcCampManager = this;
    }

    void Start()
    {
        GameManager gameManager = Single.Instance.gameManager;
        Single.Instance.playerPrefManager.soundManagerObj.SetActive(true);
        mercenaryManageTr.localPosition = panelIdlePos;
        itemCompareTR.localPosition = panelIdlePos;
        combineTR.localPosition = panelIdlePos;

        gameManager.SceneEnter(pcStartTR.position, 2);

        SlaveSetup();
        gameManager.CurrencyUIRenew(0, 0);

        StartCoroutine(gameManager.SceneFadeOut(blackBack, blackBack_Sprite));
    }

    /// <summary>While a mercenary is managed its condition is shown as it changes (it rises while it rests).</summary>
    void Update()
    {
        if (Single.Instance.gameManager.isNowMercenaryManage)
        {
            mConditionLabel.text = Single.Instance.gameManager.slaveStateData[nowSelectSlaveNum][3].ToString() + " / 500";
        }
    }

    /// <summary>Makes each hired mercenary ("Mercenary" + slot) at its point; one resting goes to its chair.</summary>
    void SlaveSetup()
    {
        GameManager gameManager = Single.Instance.gameManager;
        for (int i = 0; i < 12; i++)
        {
            if (!gameManager.isHaveSlave[i])
            {
                continue;
            }
            GameObject slave = gameManager.MakeCharacter(gameManager.slaveModelData[i], 0);
            slave.name = "Mercenary" + i;
            slave.transform.position = idlePointTR[i].position;
            slaveAction[i] = slave.AddComponent<SlaveAction_Town>();
            slaveAction[i].MeSetup(i, true);
            if (gameManager.isSlaveBreakTime[i])
            {
                slaveAction[i].GotoBreakTimePoint(chairTR[i].position, i);
            }
        }
    }

    /// <summary>
    /// A mercenary was tapped (GameManager's world tap): it is managed beside the inventory, which
    /// dims what it cannot take; its "new" mark goes.
    /// </summary>
    public void MercenarySelect(int slave_num)
    {
        GameManager gameManager = Single.Instance.gameManager;
        gameManager.isNowObjSelect = false;
        Single.Instance.soundManager.ChaSoundCall(11, false);
        gameManager.pcAction.MoveStop();
        ItemCompareClose();
        CombineClose();

        if (slaveAction[nowSelectSlaveNum] != null)
        {
            slaveAction[nowSelectSlaveNum].selectMe.SetActive(false);
        }
        nowSelectSlaveNum = slave_num;
        slaveAction[slave_num].selectMe.SetActive(true);
        if (gameManager.isSlaveNew[slave_num])
        {
            gameManager.isSlaveNew[slave_num] = false;
            gameManager.SlaveDataSave(slave_num);
            slaveAction[slave_num].NewMarkClear();
        }

        gameManager.isNowMercenaryManage = true;
        gameManager.GlobalBottomUIOnOff(false);
        gameManager.QuickSlotUIOnOff(false);
        gameManager.ui_Currency.ResetPosition(2);
        gameManager.invenUIWidget.transform.localPosition = gameManager.uiActiveLeftPos;
        gameManager.inventoryAction.SelectIni();
        gameManager.inventoryAction.InventoryUIRenew();
        mercenaryManageTr.localPosition = Vector3.zero;

        if (slaveUIModel != null)
        {
            Destroy(slaveUIModel);
        }
        slaveUIModel = gameManager.MakeCharacter(gameManager.slaveModelData[slave_num], 0);
        slaveUIModel.name = "MercenaryUIModel";
        slaveUIModel.transform.parent = slaveUIModelTr;
        slaveUIModel.transform.localPosition = Vector3.zero;
        slaveUIModel.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        slaveUIModel.AddComponent<SlaveAction_UI>().MeSetup();

        MercenaryInfoRenew();
    }

    /// <summary>The management panel's close button: the panels go, the HUD comes back and, a moment later, selection.</summary>
    public void MercenaryManageClose()
    {
        GameManager gameManager = Single.Instance.gameManager;
        ItemCompareClose();
        CombineClose();
        gameManager.isNowMercenaryManage = false;
        mercenaryManageTr.localPosition = panelIdlePos;
        slaveAction[nowSelectSlaveNum].selectMe.SetActive(false);
        if (slaveUIModel != null)
        {
            Destroy(slaveUIModel);
            slaveUIModel = null;
        }
        gameManager.invenUIWidget.transform.localPosition = gameManager.invenUIIdlePos;
        gameManager.inventoryAction.SelectIni();
        gameManager.inventoryAction.InventoryUIRenew();
        gameManager.GlobalBottomUIOnOff(true);
        gameManager.QuickSlotUIOnOff(true);
        gameManager.ui_Currency.ResetPosition(0);
        gameManager.ObjSelectDelayTrueCall();
    }

    /// <summary>The rest button: the selected mercenary goes to rest in its chair (its condition
    /// comes back, SlaveAction_Town), or gets up and goes back to its point.</summary>
    public void BreakTimeCall()
    {
        GameManager gameManager = Single.Instance.gameManager;
        Single.Instance.soundManager.ChaSoundCall(13, false);
        if (gameManager.isSlaveBreakTime[nowSelectSlaveNum])
        {
            gameManager.isSlaveBreakTime[nowSelectSlaveNum] = false;
            slaveAction[nowSelectSlaveNum].GotoIdlePoint(idlePointTR[nowSelectSlaveNum].position);
        }
        else
        {
            gameManager.isSlaveBreakTime[nowSelectSlaveNum] = true;
            slaveAction[nowSelectSlaveNum].GotoBreakTimePoint(chairTR[nowSelectSlaveNum].position, nowSelectSlaveNum);
        }
        gameManager.SlaveDataSave(nowSelectSlaveNum);
    }

    /// <summary>The selected mercenary's name, grade, level, condition, battle values and items.</summary>
    void MercenaryInfoRenew()
    {
        GameManager gameManager = Single.Instance.gameManager;
        int[] state = gameManager.slaveStateData[nowSelectSlaveNum];
        int[] battle_value = gameManager.GetSlaveBattleValue(state);
        Color grade_color = Single.Instance.gameData.gradeColor[state[0]];

        mNameLabel.text = Single.Instance.textData.mercenaryName[gameManager.nowLanguageType][gameManager.slaveName[nowSelectSlaveNum]];
        mNameLabel.color = grade_color;
        mGradeLabel.text = Single.Instance.textData.gradeTextName[gameManager.nowLanguageType][state[0]];
        mGradeLabel.color = grade_color;
        mLevelLabel.text = "LV " + (state[1] + state[16]).ToString();
        mConditionLabel.text = state[3].ToString() + " / 500";
        mAttackLabel.text = battle_value[0].ToString();
        mDefenceLabel.text = battle_value[1].ToString();
        mHPLabel.text = battle_value[8].ToString() + " / " + battle_value[7].ToString();
        mStrLabel.text = battle_value[2].ToString();
        mDexLabel.text = battle_value[3].ToString();
        mHeaLabel.text = battle_value[4].ToString();
        mIntLabel.text = battle_value[5].ToString();
        mWisLabel.text = battle_value[6].ToString();
        for (int i = 0; i < 4; i++)
        {
            mEquipNameLabel[i].text = state[12 + i] > 1 ? ItemNameString(state[12 + i]) : string.Empty;
        }
    }

    /// <summary>The item's name, with " +n" for an enchanted graded id (digits 6-7).</summary>
    static string ItemNameString(int item_id)
    {
        string plus_string = string.Empty;
        if (item_id > 9999999)
        {
            int plus_value = int.Parse(item_id.ToString().Substring(6, 2));
            if (plus_value > 0)
            {
                plus_string = " +" + plus_value.ToString();
            }
        }
        return Single.Instance.textData.itemName[Single.Instance.gameManager.nowLanguageType][Single.Instance.gameData.GetItemDataRow(item_id)] + plus_string;
    }

    /// <summary>
    /// The inventory item selected while managing (InventoryAction.SlotTouch), on the right, beside
    /// what the mercenary holds in the same place on the left, as UI_PCState does for the player:
    /// mercenary weapons (types 4, 5, 6) go to [12]; type 10 items are rings (kind 16) for [13] or
    /// skill books (kind 17) for a free book place [14], else [15]. Anything else, or a weapon of
    /// the other sex's line (itemData [11] 5 men's, 6 women's), closes the panel.
    /// </summary>
    public void ItemCompareCall(int item_id)
    {
        GameManager gameManager = Single.Instance.gameManager;
        int[] item_data = Single.Instance.gameData.itemData[Single.Instance.gameData.GetItemDataRow(item_id)];
        int[] state = gameManager.slaveStateData[nowSelectSlaveNum];
        int slave_sex = gameManager.slaveModelData[nowSelectSlaveNum][0];

        int slot_num = -1;
        if (item_data[2] == 4 || item_data[2] == 5 || item_data[2] == 6)
        {
            if (!(item_data[11] == 5 && slave_sex == 2) && !(item_data[11] == 6 && slave_sex == 1))
            {
                slot_num = 12;
            }
        }
        else if (item_data[2] == 10 && item_data[3] == 16)
        {
            slot_num = 13;
        }
        else if (item_data[2] == 10 && item_data[3] == 17)
        {
            slot_num = state[14] > 1 ? 15 : 14;
        }
        if (slot_num < 0)
        {
            ItemCompareClose();
            return;
        }
        compareItemID = item_id;
        compareSlotNum = slot_num;
        itemCompareTR.localPosition = Vector3.zero;

        CompareSideRenew(item_id, cR_ItemNameLabel, cR_ItemTypeLabel, cR_ItemInfoLabel);
        int have_item_id = state[slot_num];
        if (have_item_id > 1)
        {
            equipChangeBtnLabel.text = Single.Instance.textData.textValue[gameManager.nowLanguageType][673];
            CompareSideRenew(have_item_id, cL_ItemNameLabel, cL_ItemTypeLabel, cL_ItemInfoLabel);
        }
        else
        {
            equipChangeBtnLabel.text = Single.Instance.textData.textValue[gameManager.nowLanguageType][674];
            cL_ItemNameLabel.text = string.Empty;
            cL_ItemTypeLabel.text = string.Empty;
            cL_ItemInfoLabel.text = string.Empty;
        }
    }

    void CompareSideRenew(int item_id, UILabel name_label, UILabel type_label, UILabel info_label)
    {
        int[] item_data = Single.Instance.gameData.itemData[Single.Instance.gameData.GetItemDataRow(item_id)];
        int lang = Single.Instance.gameManager.nowLanguageType;
        name_label.text = ItemNameString(item_id);
        name_label.color = Single.Instance.gameData.gradeColor[Single.Instance.gameData.GetMItemGrade(item_id)];
        type_label.text = Single.Instance.textData.itemTypeName[lang][item_data[2]];
        info_label.text = Single.Instance.textData.itemInfo[lang][item_data[5]];
    }

    public void ItemCompareClose()
    {
        itemCompareTR.localPosition = panelIdlePos;
    }

    /// <summary>
    /// The compare panel's equip button: the mercenary takes the compared item from the inventory;
    /// what it held there goes back to the inventory. Saved, its battle values renewed, and it
    /// shows its joy at the gift.
    /// </summary>
    public void CompareEquip()
    {
        GameManager gameManager = Single.Instance.gameManager;
        int[] state = gameManager.slaveStateData[nowSelectSlaveNum];
        if (state[compareSlotNum] > 1)
        {
            ArrayList ary = new ArrayList();
            ary.Add(state[compareSlotNum]);
            ary.Add(1);
            gameManager.inventoryAction.MoveItemDel(false);
            gameManager.inventoryAction.ItemAddCall(ary, true);
        }
        else
        {
            gameManager.inventoryAction.MoveItemDel(true);
        }
        state[compareSlotNum] = compareItemID;
        gameManager.SlaveStateDataSave(nowSelectSlaveNum, state);
        gameManager.slaveBattleData[nowSelectSlaveNum] = gameManager.GetSlaveBattleValue(state);
        slaveAction[nowSelectSlaveNum].ItemGetReaction(compareItemID);
        ItemCompareClose();
        MercenaryInfoRenew();
    }

    /// <summary>The combine button: the selected mercenary's weapon is the origin, and the
    /// inventory picks only items of its kind (up to four) for the panel.</summary>
    public void CombineCall()
    {
        GameManager gameManager = Single.Instance.gameManager;
        int weapon_id = gameManager.slaveStateData[nowSelectSlaveNum][12];
        if (weapon_id <= 1)
        {
            gameManager.BrieflyMessageCall(41, 797);
            return;
        }
        ItemCompareClose();
        forgeHaveOrigineItemId = weapon_id;
        gameManager.isNowCombineOpen = true;
        gameManager.inventoryAction.SelectIni();
        combineTR.localPosition = Vector3.zero;
        combineOriginLabel.text = ItemNameString(weapon_id);
        CombineHaveItemClear();
    }

    public void CombineClose()
    {
        Single.Instance.gameManager.isNowCombineOpen = false;
        combineTR.localPosition = panelIdlePos;
        Single.Instance.gameManager.inventoryAction.SelectIni();
    }

    /// <summary>Shows the items picked for the combine (inventoryAction.GetSelectItemList: id, count, ...).</summary>
    public void CombineHaveItemRenew()
    {
        ArrayList select_list = Single.Instance.gameManager.inventoryAction.GetSelectItemList();
        for (int i = 0; i < 4; i++)
        {
            combineItemNameLabel[i].text = i * 2 < select_list.Count ? ItemNameString((int)select_list[i * 2]) : string.Empty;
        }
    }

    public void CombineHaveItemClear()
    {
        for (int i = 0; i < 4; i++)
        {
            combineItemNameLabel[i].text = string.Empty;
        }
    }

    /// <summary>
    /// The PC reached the package box (src/PCAction.cs:439): the oldest package of
    /// GameManager.PackageAdd ([0] title text, [1] body text, then item id and count pairs) goes into
    /// the inventory and its message shows; what does not fit stays in the box.
    /// </summary>
    public void PackAgeCall()
    {
        GameManager gameManager = Single.Instance.gameManager;
        string saved = SPrefs.GetString("PackageList");
        if (saved.Length == 0)
        {
            gameManager.BrieflyMessageCall(739, 791);
            return;
        }
        Single.Instance.soundManager.ChaSoundCall(13, false);
        ArrayList packages = new ArrayList(saved.Split('/'));
        string[] package = ((string)packages[0]).Split(',');
        ArrayList item_list = new ArrayList();
        for (int i = 2; i + 1 < package.Length; i += 2)
        {
            if (int.Parse(package[i]) > 0)
            {
                item_list.Add(int.Parse(package[i]));
                item_list.Add(int.Parse(package[i + 1]));
            }
        }
        ArrayList left_list = gameManager.inventoryAction.ItemAddCall(item_list, true);
        if (left_list.Count > 0)
        {
            left_list.Insert(0, int.Parse(package[1]));
            left_list.Insert(0, int.Parse(package[0]));
            packages[0] = string.Join(",", left_list.ToArray());
            gameManager.BrieflyMessageCall(49, 50);
        }
        else
        {
            packages.RemoveAt(0);
            gameManager.BrieflyMessageCall(int.Parse(package[0]), int.Parse(package[1]));
        }
        SPrefs.SetString("PackageList", string.Join("/", packages.ToArray()));
    }
}
