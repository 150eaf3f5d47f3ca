/*
 * Manages one storage locker at a time as a 4 by 5 grid of item slots, saving its contents in
 * SPrefs as comma-separated ID and count strings keyed by locker number. LokerDataIni must run
 * first: it reads the locker's level, which unlocks level times 5 slots, and the 20 slot entries,
 * where an ID of -1 marks an empty slot. Touching slots builds a selection list and shows a
 * tooltip. GetSelectItemList and MoveItemDel hand the selected items out and repack the rest,
 * while ItemAddCall stacks incoming items and returns what does not fit. Every data change is
 * written back through LockerItemSave, which can also redraw the grid.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LockerAction : MonoBehaviour {

    public int nowSelectLockerNum;

    public UISprite tooltipItemIconSprite;
    public UILabel tooltipItemNameLabel;
    public UILabel tooltipItemTypeLabel;
    public GameObject tooltipType0Obj;
    public GameObject tooltipType1Obj;
    public UILabel tooltipItemInfoLabel0;
    public UILabel[] itemOptionLabel = new UILabel[4];
    public GameObject lockerLevelUpObj;
    public UILabel levelUpNeedNumLabel;
    /// <summary>
    /// Locker level; the grid shows level times 5 slots, so level 2 shows 10, level 3 shows 15 and
    /// level 4 shows all 20.
    /// </summary>
    public int nowSelectLocekrLevel;
    public GameObject itemGradeFrameObj;

    private GameObject[] slotButton = new GameObject[25];

    private UISprite[] itemIconSprite = new UISprite[25];
    private UISprite[] itemSelectSprite = new UISprite[25];
    private UILabel[] itemNumLabel = new UILabel[25];
    private UISprite[] itemGradeFrameSprite = new UISprite[25];

    /// <summary>
    /// Parallel slot arrays: haveItemID[i] holds an item ID, or -1 for an empty slot, and
    /// haveItemNum[i] holds its stack count.
    /// </summary>
    private int[] haveItemID = new int[25];
    private int[] haveItemNum = new int[25];

    /// <summary>
    /// Indices of selected slots, stored as boxed ints in the order they were touched.
    /// </summary>
    public ArrayList selectSlotAry = new ArrayList();

    public GameObject tutoFinger2;

    // Use this for initialization
    void Start () {
        nowSelectLocekrLevel = 2;
        nowSelectLockerNum = -1;

        // The item arrays are re-created with 20 entries to match the 4 by 5 grid built below.
        haveItemID = new int[20];
        haveItemNum = new int[20];

        //슬롯 오브젝트 배열 입력
        for (int i = 0; i < 4; i++)
        {
            string row_string = i.ToString();
            for (int j = 0; j < 5; j++)
            {
                // Slot index runs row by row, so row 2, column 3 gives 2 * 5 + 3 = 13. Slot
                // buttons are named by this index, while their icon, frame and count children are
                // named by column only.
                int ary_num = i * 5 + j;
                string slot_string = ary_num.ToString();
                string column_string = j.ToString();

                slotButton[ary_num] = gameObject.transform.Find("PCInventoryBack_Sprite/InvenSlotGroup_Sprite_" + row_string + "/Slot_Button_" + slot_string).gameObject;

                // A grade frame is instantiated inside each slot button, then reset to the
                // button's local origin and unit scale.
                itemGradeFrameSprite[ary_num] = Instantiate(itemGradeFrameObj, slotButton[ary_num].transform).GetComponent<UISprite>();
                itemGradeFrameSprite[ary_num].transform.localPosition = Vector3.zero;
                itemGradeFrameSprite[ary_num].transform.localScale = Vector3.one;
                itemIconSprite[ary_num] = gameObject.transform.Find("PCInventoryBack_Sprite/InvenSlotGroup_Sprite_" + row_string + "/Slot_Button_" + slot_string + "/Background/ItemIcon_Sprite_" + column_string).gameObject.GetComponent<UISprite>();
                itemSelectSprite[ary_num] = gameObject.transform.Find("PCInventoryBack_Sprite/InvenSlotGroup_Sprite_" + row_string + "/Slot_Button_" + slot_string + "/Background/SelectFrame_Sprite_" + column_string).gameObject.GetComponent<UISprite>();
                itemSelectSprite[ary_num].depth = 10;
                itemNumLabel[ary_num] = gameObject.transform.Find("PCInventoryBack_Sprite/InvenSlotGroup_Sprite_" + row_string + "/Slot_Button_" + slot_string + "/Background/Num_Label_" + column_string).gameObject.GetComponent<UILabel>();
            }
        }
    }

    // Update is called once per frame
    void Update () {
		
	}

    /// <summary>
    /// Hides the tooltip icon and both info panels and blanks the name and type; option labels keep
    /// their last text.
    /// </summary>
    void Tooltipclear()
    {
        tooltipItemIconSprite.gameObject.SetActive(false);
        tooltipItemNameLabel.text = string.Empty;
        tooltipItemTypeLabel.text = string.Empty;
        tooltipType0Obj.SetActive(false);
        tooltipType1Obj.SetActive(false);
    }

    void TooltipRenew(int item_id)
    {
        // Enchanted IDs take their grade and two option rates from gameData, while plain IDs take
        // their grade from the item table. Every table lookup below uses the base ID.
        bool is_enchant_item = false;
        int enchant_item_id = 0;
        int enchant_grade = 0;
        float enchantAddRate = 0;
        float enchantIncRate = 0;
        string enchant_add_string = string.Empty;

        // IDs above 9999999 (eight or more digits) carry extra data: the first three digits are
        // the base item ID, and digits 7-8 give the + value shown in the name. For example, the
        // ID 12300005 gives base 123 and "+5".
        if (item_id > 9999999)
        {
            enchant_item_id = int.Parse(item_id.ToString().Substring(0, 3));
            is_enchant_item = true;
            int enchant_value = int.Parse(item_id.ToString().Substring(6, 2));
            // A + value of 00 adds nothing to the name.
            if (enchant_value > 0)
            {
                enchant_add_string = " +" + enchant_value.ToString();
            }

            enchant_grade = Single.Instance.gameData.GetMItemGrade(item_id);
            enchantAddRate = Single.Instance.gameData.GetMItemAddRate(item_id);
            enchantIncRate = Single.Instance.gameData.GetMitemEnchantRate(item_id);
        }
        else
        {
            enchant_item_id = item_id;
        }

        tooltipItemIconSprite.gameObject.SetActive(true);
        tooltipItemIconSprite.atlas = Single.Instance.gameData.itemIconAtlas[Single.Instance.gameData.itemData[enchant_item_id][(int)mItemIndex.item_icon_atlas_num]];
        tooltipItemIconSprite.spriteName = Single.Instance.gameData.itemData[enchant_item_id][(int)mItemIndex.item_icon_sprite_num].ToString();
        tooltipItemNameLabel.text = Single.Instance.textData.itemName[Single.Instance.gameManager.nowLanguageType][enchant_item_id] + enchant_add_string;

        if (is_enchant_item == true)
        {
            tooltipItemNameLabel.color = Single.Instance.gameData.gradeColor[enchant_grade];
        }
        else
        {
            tooltipItemNameLabel.color = Single.Instance.gameData.gradeColor[Single.Instance.gameData.itemData[enchant_item_id][(int)mItemIndex.item_grade]];
        }
        tooltipItemTypeLabel.text = Single.Instance.textData.itemTypeName[Single.Instance.gameManager.nowLanguageType][Single.Instance.gameData.itemData[enchant_item_id][(int)mItemIndex.item_type]];

        // item_info_num picks the panel: 0 shows a description text and 1 shows up to four option
        // lines. Any other value leaves both panels as they were.
        switch (Single.Instance.gameData.itemData[enchant_item_id][(int)mItemIndex.item_info_num])
        {
            case 0:
                tooltipType0Obj.SetActive(true);
                tooltipType1Obj.SetActive(false);

                tooltipItemInfoLabel0.text = Single.Instance.textData.itemInfo[Single.Instance.gameManager.nowLanguageType][Single.Instance.gameData.itemData[enchant_item_id][(int)mItemIndex.item_desc_string_ary_num]];
                break;
            case 1:
                tooltipType0Obj.SetActive(false);
                tooltipType1Obj.SetActive(true);

                int[] option_name_ary = new int[]
                {
                    Single.Instance.gameData.itemData[enchant_item_id][(int)mItemIndex.option_0],
                    Single.Instance.gameData.itemData[enchant_item_id][(int)mItemIndex.option_1],
                    Single.Instance.gameData.itemData[enchant_item_id][(int)mItemIndex.option_2],
                    Single.Instance.gameData.itemData[enchant_item_id][(int)mItemIndex.option_3]
                };

                int[] option_value_ary = new int[]
                {
                    Single.Instance.gameData.itemData[enchant_item_id][(int)mItemIndex.option_0_min],
                    Single.Instance.gameData.itemData[enchant_item_id][(int)mItemIndex.option_1_min],
                    Single.Instance.gameData.itemData[enchant_item_id][(int)mItemIndex.option_2_min],
                    Single.Instance.gameData.itemData[enchant_item_id][(int)mItemIndex.option_3_min]
                };

                for (int i = 0;i < 4; i ++)
                {
                    // Option slots with a name index of 0 or less are unused and get an empty
                    // label.
                    if (option_name_ary[i] > 0)
                    {
                        // Each option starts at its table minimum, gains enchantAddRate of itself,
                        // then gains enchantIncRate of that result, with each step truncated. A
                        // minimum of 10 with rates 0.5 and 0.2 gives 15, then 15 + 3 = 18. Plain
                        // items keep both rates at 0 and show the minimum.
                        int option_value = (int)(option_value_ary[i] + (option_value_ary[i] * enchantAddRate));
                        itemOptionLabel[i].text = Single.Instance.textData.itemOptionName[Single.Instance.gameManager.nowLanguageType][option_name_ary[i]] + " : " 
                            + (option_value + (int)(option_value * enchantIncRate)).ToString();
                    }
                    else
                    {
                        itemOptionLabel[i].text = string.Empty;
                    }
                }
                break;
        }
    }

    //데이터 처리 start ==================================================
    //보관함 데이터 불러옴
    public void LokerDataIni(int locker_num, bool is_ui_renew)
    {
        // Loads one locker's level and items and resets the selection; passing false for
        // is_ui_renew skips the grid redraw.
        nowSelectLocekrLevel = SPrefs.GetInt("LockerLevel" + locker_num);

        itemOptionLabel[1].color = Single.Instance.gameData.gradeColor[1];
        itemOptionLabel[2].color = Single.Instance.gameData.gradeColor[1];
        itemOptionLabel[3].color = Single.Instance.gameData.gradeColor[1];

        //이미 선택된 아이템 초기화
        selectSlotAry = new ArrayList();

        nowSelectLockerNum = locker_num;

        // Both saved strings need at least 20 comma-separated numbers, which is what
        // LockerItemSave writes. Fewer entries make the loop below index past the split array, and
        // a non-number makes int.Parse throw.
        string[] item_id_ary = SPrefs.GetString("LockerItemID" + locker_num).Split(',');
        string[] item_num_ary = SPrefs.GetString("LockerItemNum" + locker_num).Split(',');

        for (int i = 0; i < 20; i++)
        {
            haveItemID[i] = int.Parse(item_id_ary[i]);
            haveItemNum[i] = int.Parse(item_num_ary[i]);
        }

        Tooltipclear();

        if (is_ui_renew == true)
        {
            LockerUIRenew();
        }
    }

    public void LockerUIRenew()
    {
        // The upgrade panel shows the gem cost of the next level, 5 from level 2 and 10 from level
        // 3, colored by whether the player holds enough gems. At level 4 the panel is hidden.
        int locker_size = nowSelectLocekrLevel * 5;

        switch (nowSelectLocekrLevel)
        {
            case 2: //3 -> 4
                lockerLevelUpObj.SetActive(true);
                levelUpNeedNumLabel.text = "5";
                if (Single.Instance.gameManager.GetHaveGem() >= 5)
                {
                    levelUpNeedNumLabel.color = Single.Instance.gameData.ableColor;
                }
                else
                {
                    levelUpNeedNumLabel.color = Single.Instance.gameData.unAbleColor;
                }
                break;
            case 3: //4 -> 5
                lockerLevelUpObj.SetActive(true);
                levelUpNeedNumLabel.text = "10";
                if (Single.Instance.gameManager.GetHaveGem() >= 10)
                {
                    levelUpNeedNumLabel.color = Single.Instance.gameData.ableColor;
                }
                else
                {
                    levelUpNeedNumLabel.color = Single.Instance.gameData.unAbleColor;
                }
                break;
            case 4: //5
                lockerLevelUpObj.SetActive(false);
                break;
        }

        for (int i = 0; i < 20; i++)
        {
            if (i < locker_size)
            {
                slotButton[i].SetActive(true);
                itemSelectSprite[i].gameObject.SetActive(false);
                // For an occupied slot, the icon comes from the base ID (the first three digits of
                // a long ID). The frame comes from the grade of the full ID, and grade 0 shows no
                // frame.
                if (haveItemID[i] > -1)
                {
                    itemIconSprite[i].gameObject.SetActive(true);

                    int true_item_id = 0;
                    if (haveItemID[i] > 9999999)
                    {
                        true_item_id = int.Parse(haveItemID[i].ToString().Substring(0, 3));
                    }
                    else
                    {
                        true_item_id = haveItemID[i];
                    }

                    //등급에 따른 프레임 출력
                    int item_grade = Single.Instance.gameData.GetMItemGrade(haveItemID[i]);
                    if (item_grade == 0)
                    {
                        itemGradeFrameSprite[i].gameObject.SetActive(false);
                    }
                    else
                    {
                        itemGradeFrameSprite[i].gameObject.SetActive(true);
                        itemGradeFrameSprite[i].spriteName = "ItemGradeFrame" + item_grade;
                    }

                    itemIconSprite[i].atlas = Single.Instance.gameData.itemIconAtlas[Single.Instance.gameData.itemData[true_item_id][(int)mItemIndex.item_icon_atlas_num]];
                    itemIconSprite[i].spriteName = Single.Instance.gameData.itemData[true_item_id][(int)mItemIndex.item_icon_sprite_num].ToString();

                    int item_id_max = Single.Instance.gameData.itemData[true_item_id][(int)mItemIndex.item_id_max];
                    // Only stackable items, whose stack limit is above 1, show a count label.
                    if (item_id_max > 1)
                    {
                        itemNumLabel[i].gameObject.SetActive(true);
                        itemNumLabel[i].text = haveItemNum[i].ToString();
                    }
                    else
                    {
                        itemNumLabel[i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    itemIconSprite[i].gameObject.SetActive(false);
                    itemNumLabel[i].gameObject.SetActive(false);
                    itemGradeFrameSprite[i].gameObject.SetActive(false);
                }
            }
            else
            {
                // Slots beyond the unlocked size are hidden entirely, whatever their saved
                // contents.
                slotButton[i].SetActive(false);
            }
        }
    }

    //슬롯 터치 처리
    public void SlotTouch(int num)
    {
        // Touching an empty slot does nothing. A slot already selected is removed from the
        // selection and the tooltip is cleared; any other slot is added and its item fills the
        // tooltip.
        if (haveItemID[num] < 0)
        {
            return;
        }

        for (int i = 0; i < selectSlotAry.Count; i++)
        {
            if (num == (int)selectSlotAry[i]) //이미 선택된 아이템이면 선택을 해제함
            {
                selectSlotAry.RemoveAt(i);
                Tooltipclear();
                SelectUIRenew();
                return;
            }
        }

        Single.Instance.soundManager.ChaSoundCall(13, false);

        selectSlotAry.Add(num);
        TooltipRenew(haveItemID[num]);
        SelectUIRenew();
    }

    //선택된 아이템 초기화
    public void SelectIni()
    {
        // A fresh list drops every selected index before the marks and tooltip are cleared.
        selectSlotAry = new ArrayList();

        SelectUIRenew();
        Tooltipclear();
    }

    //선택된 아이템 UI 갱신
    void SelectUIRenew()
    {
        // The slot count is read from the saved level rather than the field; LockerLevelUP saves
        // each new level, so both give the same size.
        int selectLocker_size = SPrefs.GetInt("LockerLevel" + nowSelectLockerNum) * 5;
        for (int i = 0; i < selectLocker_size; i++)
        {
            itemSelectSprite[i].gameObject.SetActive(false);
        }

        int select_count = 0;
        for (int i = 0; i < selectSlotAry.Count; i++)
        {
            itemSelectSprite[(int)selectSlotAry[i]].gameObject.SetActive(true);
            select_count++;
        }

        // The swap button state follows whether anything is selected.
        if (select_count > 0)
        {
            Single.Instance.homeManager.ItemSwapBtnStateChange(true, true);
        }
        else
        {
            Single.Instance.homeManager.ItemSwapBtnStateChange(true, false);
        }
    }

    //보관함 정렬
    public void LockerSort()
    {
        ArrayList sort_item_list = new ArrayList();

        for (int i = 0; i < 20; i++)
        {
            if (haveItemID[i] > -1)
            {
                string id_string = haveItemID[i].ToString();

                // Short IDs are left-padded to five digits so the string sort orders them
                // numerically: 7 becomes 00007 and sorts before 00123. Longer IDs stay unpadded
                // and sort after all padded ones, but among themselves they sort as text.
                switch (id_string.Length)
                {
                    case 1:
                        id_string = "0000" + id_string;
                        break;
                    case 2:
                        id_string = "000" + id_string;
                        break;
                    case 3:
                        id_string = "00" + id_string;
                        break;
                    case 4:
                        id_string = "0" + id_string;
                        break;
                }

                // Each entry carries its count after a comma so the pair moves together; int.Parse
                // drops the padding zeros when the entries are read back.
                sort_item_list.Add(id_string + "," + haveItemNum[i].ToString());
            }
        }

        sort_item_list.Sort();

        // Sorted items fill slots from 0 upward. Slots after the last item are emptied.
        for (int i = 0; i < sort_item_list.Count; i++)
        {
            string[] sort_item_ary = ((string)sort_item_list[i]).Split(',');

            haveItemID[i] = int.Parse(sort_item_ary[0]);
            haveItemNum[i] = int.Parse(sort_item_ary[1]);
        }
        for (int i = sort_item_list.Count; i < 20; i++)
        {
            haveItemID[i] = -1;
            haveItemNum[i] = 0;
        }

        // The selection is cleared because sorting moves items, which would leave selected indices
        // pointing at other slots.
        SelectIni();
        LockerItemSave(true);
    }

    //보관함 업글
    public void LockerLevelUP()
    {
        // Upgrading from level 2 costs 5 gems and from any other level 10; without enough gems
        // nothing changes.
        int up_cost = 0;
        if (nowSelectLocekrLevel == 2)
        {
            up_cost = 5;
        }
        else
        {
            up_cost = 10;
        }

        if (Single.Instance.gameManager.GetHaveGem() < up_cost)
        {
            return;
        }

        nowSelectLocekrLevel++;

        Single.Instance.soundManager.ChaSoundCall(13, false);

        // The new level is saved before the gems are taken, and LockerUIRenew then shows the newly
        // unlocked row of slots.
        SPrefs.SetInt("LockerLevel" + nowSelectLockerNum, nowSelectLocekrLevel);
        Single.Instance.gameManager.HaveGemChange(up_cost * -1);
        LockerUIRenew();
    }

    //선택된 아이템의 리스트를 리턴
    public ArrayList GetSelectItemList()
    {
        // Returns the selected items as a flat list of alternating ID and count, in selection
        // order, so two selected slots give four entries.
        ArrayList item_list = new ArrayList();
        for (int i = 0; i < selectSlotAry.Count; i++)
        {
            item_list.Add(haveItemID[(int)selectSlotAry[i]]);
            item_list.Add(haveItemNum[(int)selectSlotAry[i]]);
        }

        return item_list;
    }

    //선택된 아이템 이동 처리(삭제만 하고 리턴은 없음)
    public void MoveItemDel(bool is_ui_renew)
    {
        // Selected slots are marked empty. Every remaining item is then gathered in slot order and
        // written back from slot 0, so the locker stays packed without gaps. With items in slots
        // 0, 1 and 2 and slot 1 moved out, the item from slot 2 ends up in slot 1.
        for (int i = 0; i < selectSlotAry.Count; i++)
        {
            haveItemID[(int)selectSlotAry[i]] = -1;
        }

        SelectIni();

        ArrayList ary = new ArrayList();

        //남은 아이템을 모으고 전부 -1로 셋팅
        for (int i = 0; i < 20; i++)
        {
            if (haveItemID[i] > -1)
            {
                ary.Add(haveItemID[i]);
                ary.Add(haveItemNum[i]);
            }

            // Clearing every slot here also resets the counts of the slots just emptied.
            haveItemID[i] = -1;
            haveItemNum[i] = 0;
        }

        int count = 0;
        while (ary.Count > 0)
        {
            // ary holds ID and count pairs, so each pass reads two entries and removes two.
            haveItemID[count] = (int)ary[0];
            haveItemNum[count] = (int)ary[1];
            ary.RemoveAt(0);
            ary.RemoveAt(0);

            count++;
        }
        SelectUIRenew();
        LockerItemSave(is_ui_renew);
    }

    /// <summary>
    /// Adds the flat list of ID and count pairs front to back and changes the caller's list in
    /// place. When a pair does not fully fit, its leftover count is appended as a new pair after
    /// any pairs still waiting, and the list is returned at once. An empty returned list means
    /// everything was stored. Either way, the locker is saved and redrawn.
    /// </summary>
    public ArrayList ItemAddCall(ArrayList add_item_list)
    {
        while (add_item_list.Count > 0)
        {
            int add_id = (int)add_item_list[0];
            int over_num = ItemAdd((int)add_item_list[0], (int)add_item_list[1]);

            add_item_list.RemoveAt(0);
            add_item_list.RemoveAt(0);

            if (over_num > 0)
            {
                add_item_list.Add(add_id);
                add_item_list.Add(over_num);

                LockerItemSave(true);
                return add_item_list;
            }
        }

        LockerItemSave(true);
        return add_item_list;
    }

    //아이템 추가
    int ItemAdd(int id, int num)
    {
        //보관함 크기 확인
        int locker_size = SPrefs.GetInt("LockerLevel" + nowSelectLockerNum) * 5;

        //원본 ID
        int ori_item_id = 0;
        // The stack limit comes from the base ID, the first three digits of a long ID. Slots match
        // on the full ID, so different long IDs sharing a base never stack together.
        if (id > 9999999)
        {
            ori_item_id = int.Parse(id.ToString().Substring(0, 3));
        }
        else
        {
            ori_item_id = id;
        }

        //원본 ID로 중첩수를 확인함
        int id_max = Single.Instance.gameData.itemData[ori_item_id][(int)mItemIndex.item_id_max];

        // Slots are scanned in index order, and the first empty slot or same-ID stack takes as
        // much as fits, so an empty slot can fill before a later matching stack. With a limit of
        // 99, adding 150 to an empty slot 0 stores 99 there and carries 51 on. The method returns
        // the count still left after the last unlocked slot, or 0 once everything fit.
        for (int i = 0; i < locker_size; i++)
        {
            if (haveItemID[i] == -1)
            {
                haveItemID[i] = id;

                if (num > id_max)
                {
                    haveItemNum[i] = id_max;
                    num -= id_max;
                }
                else
                {
                    haveItemNum[i] = num;
                    return 0; //남은게 없을시 바로 0을 리턴
                }
            }
            else if (haveItemID[i] == id)
            {
                int check_num = haveItemNum[i] + num;

                if (check_num > id_max)
                {
                    haveItemNum[i] = id_max;
                    num = check_num - id_max;
                }
                else
                {
                    haveItemNum[i] = check_num;
                    return 0; //0리턴
                }
            }
        }

        return num;
    }

    //보관함 아이템 저장
    private void LockerItemSave(bool is_ui_renew)
    {
        string id_string = null;
        string num_string = null;

        // Joins all 20 slots, unlocked or not, into one comma string per array with no trailing
        // comma; concatenating onto the initial null yields just the first number.
        for (int i = 0; i < 19; i++)
        {
            id_string = id_string + haveItemID[i].ToString() + ",";
            num_string = num_string + haveItemNum[i].ToString() + ",";
        }
        id_string = id_string + haveItemID[19].ToString();
        num_string = num_string + haveItemNum[19].ToString();

        // The keys match the ones LokerDataIni reads, so a reload restores exactly this layout.
        SPrefs.SetString("LockerItemID" + nowSelectLockerNum, id_string);
        SPrefs.SetString("LockerItemNum" + nowSelectLockerNum, num_string);

        if (is_ui_renew == true)
        {
            LockerUIRenew();
        }
    }
    //데이터 처리 end ==================================================


    //튜토리얼용 함수
    public void TutoFinger2Call()
    {
        StartCoroutine(TutoFingerOutput());
    }

    IEnumerator TutoFingerOutput()
    {
        // Shows the tutorial finger at four local positions for 0.6 seconds each, then hides it.
        tutoFinger2.SetActive(true);
        tutoFinger2.transform.localPosition = new Vector3(-438, 78, 0);
        yield return new WaitForSeconds(0.6f);
        tutoFinger2.transform.localPosition = new Vector3(-366, 78, 0);
        yield return new WaitForSeconds(0.6f);
        tutoFinger2.transform.localPosition = new Vector3(-566, 25, 0);
        yield return new WaitForSeconds(0.6f);
        tutoFinger2.transform.localPosition = new Vector3(-137, 225, 0);
        yield return new WaitForSeconds(0.6f);
        tutoFinger2.SetActive(false);
        yield return null;
    }
}
