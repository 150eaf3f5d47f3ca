/*
 * Runs an anvil-workbench crafting window. MeOpen picks one of three make types, which sets an
 * offset (0, 6 or 12). That offset is added to the chosen tab (0–5) to form a recipe list number,
 * and UIRenew redraws twenty recipe slots from that list. Each slot's look comes from a per-list
 * lock state that SetListLockInfo loads from saved prefs and raises by skill level, and
 * SlotUnlockCall spends gold to open a slot and saves the list back. Selecting a slot opens a
 * tooltip that computes the largest craftable count from inventory counts cached by the last
 * UIRenew, the count buttons clamp the chosen number to that range, and MakeStart hands the order
 * on. Tutorial steps 6 and 7 move a pointer finger along this path.
 */
using UnityEngine;
using System.Collections;

public class UI_AnvilWorkbench : MonoBehaviour
{
    /// <summary>
    /// Six tab buttons per make type; tab i shows recipe list i + listAddNum.
    /// </summary>
    public GameObject[] typeSelectBtnObj = new GameObject[6];
    public UISprite[] typeSelectFrameSprite = new UISprite[6];
    public UISprite[] typeSelectIconSprite = new UISprite[6];
    public UILabel[] typeNameLabel = new UILabel[6];

    public UILabel makeTypeNameLabel;

    /// <summary>
    /// The twenty per-slot arrays below are indexed by slot number 0–19, which is also the second
    /// index of the recipe table rows read in UIRenew.
    /// </summary>
    public UISprite[] makeItemListSlotBackSprite = new UISprite[20];
    public UISprite[] makeItemSelectFrameSprite = new UISprite[20];
    public BoxCollider[] listSelectBtnCollider = new BoxCollider[20];
    public GameObject[] makeItemIconBackObj = new GameObject[20];
    public GameObject[] makeInfoWidgetObj = new GameObject[20]; // type2 열렸을때 켜준다.
    public UISprite[] makeItemIconSprite = new UISprite[20];
    public UILabel[] makeItemNameLabel = new UILabel[20];
    public UILabel[] makeItemTypeNameLabel = new UILabel[20];
    public UISprite[] needItem1IconSprite = new UISprite[20];
    public UILabel[] needItem1NumLabel = new UILabel[20];
    public UISprite[] needItem2IconSprite = new UISprite[20];
    public UILabel[] needItem2NumLabel = new UILabel[20];
    public UISprite[] needItem3IconSprite = new UISprite[20];
    public UILabel[] needItem3NumLabel = new UILabel[20];
    public UISprite[] needItem4IconSprite = new UISprite[20];
    public UILabel[] needItem4NumLabel = new UILabel[20];

    public GameObject[] lockInfoWidgetObj = new GameObject[20]; // type0/1/3 열렸을때 켜준다.
    public UILabel[] lockInfoItemNameLabel = new UILabel[20];
    public GameObject[] lockOpenBtnObj = new GameObject[20];
    public UISprite[] lockOpenBtnSprite = new UISprite[20];
    public UILabel[] lockOpenNeedGoldLabel = new UILabel[20];
    public GameObject[] lockIconSpriteObj = new GameObject[20];

    /// <summary>
    /// Tooltip parts filled by TooltipOpen; the three option rows match the three option pairs read
    /// from item data.
    /// </summary>
    public GameObject anvilWorkbenchTooltipWidgetObj;
    public GameObject[] anvilWorkbenchItemOptionObj = new GameObject[3];
    public UILabel[] anvilWorkbenchItemOptionNameLabel = new UILabel[3];
    public UILabel[] anvilWorkbenchItemOptionValueLabel = new UILabel[3];
    public GameObject anvilWorkbenchItemOptionSkillObj;
    public UISprite anvilWorkbenchItemOptionSkillIconSprite;
    public UILabel anvilWorkbenchItemOptionSkillNameLabel;
    public UISprite anvilWorkbenchItemInfoBack;
    public UILabel anvilWorkbenchItemInfoLabel;
    public GameObject makeCallBtnObj;
    public UILabel makeNumLabel;

    public int nowSelectType; // 현재 선택한 MakeType
    public int nowSelectListNum; // 현재 선택한 리스트 번호
    public int nowSelectSlotNum; // 현재 선택한 슬롯 번호
    /// <summary>
    /// Kept within 1..nowMakeMaxNum by the count buttons and reset to 1 whenever the tooltip opens
    /// for a makeable slot.
    /// </summary>
    private int nowMakeNum; // 현재 만들 숫자
    /// <summary>
    /// Set only by TooltipOpen for a makeable slot, as the smallest whole number of crafts the
    /// owned materials cover.
    /// </summary>
    private int nowMakeMaxNum; // 현재 만들 수 있는 최대량
    /// <summary>
    /// 0, 6 or 12 depending on make type; added to the tab number to form the recipe list index,
    /// which is used both in the recipe table and in the saved lock key.
    /// </summary>
    private int listAddNum; // 리스트에 더할 번호
    /// <summary>
    /// Read in Start; when false, type 0 hides its fourth tab and ListChange refuses tab 3.
    /// </summary>
    private bool isHaveHealerWeapon; // 힐러 무기를 소유했는지 체크

    /// <summary>
    /// Lock state per slot of the current recipe list. 0 shows a locked row with no open button, 1
    /// a locked row with a gold-priced open button, 2 the open recipe with its materials, and 3 a
    /// locked row with the open button hidden. SetListLockInfo loads these states and
    /// SlotUnlockCall writes 2.
    /// </summary>
    public int[] listLockInfo = new int[50];
    /// <summary>
    /// Per slot, whether current gold covers the open price; UIRenew sets it only for state-1
    /// slots.
    /// </summary>
    public bool[] isAbleUnlock = new bool[50];
    /// <summary>
    /// Owned count per material item id. UIRenew fills it lazily and TooltipOpen reads it back;
    /// material ids must be below 100 to fit.
    /// </summary>
    private int[] haveNeedItemNum = new int[100];
    /// <summary>
    /// Marks which entries of haveNeedItemNum were fetched during the current UIRenew. It is
    /// cleared at the start of each UIRenew, so each redraw queries the inventory at most once per
    /// material id.
    /// </summary>
    private bool[] isHaveNeedItemCheck = new bool[100];
    /// <summary>
    /// Per slot, true only when the slot is open (state 2) and every listed material count is met;
    /// it is passed to TooltipOpen to show or hide the make button.
    /// </summary>
    private bool[] isMakeItem = new bool[50];

    /// <summary>
    /// UIPosReset turns this on briefly, and MeClose turns it off.
    /// </summary>
    public UICenterOnChild listCenter;
    public UIScrollView myScrollView;


    // 튜토리얼
    public GameObject tutoFinger11; // 11번 튜토리얼 손가락

    // Use this for initialization
    void Start()
    {
        // 필요 아이템 보유 수량 초기화
        for (int i = 0; i < 100; i++)
        {
            // Clears the cached material counts; UIRenew refills them as slots are drawn.
            haveNeedItemNum[i] = 0;
        }

        // UI 닫아둠
        transform.localPosition = new Vector3(-2000.0f, 0.0f, 0.0f);

        // 해금 정보 초기화
        isAbleUnlock = new bool[50];

        // The healer weapon flag is read from saved prefs only here, so MeOpen and ListChange see
        // the value from when this component started; a stored 1 means owned.
        if (SPrefs.GetInt("IsHealerWeapon") == 1) isHaveHealerWeapon = true;
        else isHaveHealerWeapon = false;
    }
    void Update()
    {
    }

    /// <summary>
    /// Coroutine started by MeOpen at tutorial step 6: it waits half a second, then shows and
    /// places the finger.
    /// </summary>
    IEnumerator TutoFingerOutput()
    {
        yield return new WaitForSeconds(0.5f);
        // 튜토리얼 손가락 나타남
        tutoFinger11.gameObject.SetActive(true);
        tutoFinger11.gameObject.transform.localPosition = new Vector3(-32.0f, 60.0f, 0.0f);
        yield return null;
    }

    /// <summary>
    /// Opens the window for make type 0, 1 or 2. It handles the tutorial finger, sets listAddNum
    /// and the title, lays out the six tabs, redraws tab 0 with a scroll reset, and moves the
    /// window from its off-screen x of -2000 to the origin. A type outside 0–2 keeps the previous
    /// listAddNum and title.
    /// </summary>
    public void MeOpen(int type)
    {
        // At step 6 the finger appears after a delay via the coroutine; at step 7 it appears at
        // once. Both paths first hide the home manager's tutoFinger10.
        if (Single.Instance.gameManager.isNowTutorial == true)
        {
            if (Single.Instance.gameManager.tutorialStepNum == 6)
            {
                if (Single.Instance.homeManager.tutoFinger10 != null)
                {
                    Single.Instance.homeManager.tutoFinger10.SetActive(false);
                }
                StartCoroutine(TutoFingerOutput());
            }
            else if (Single.Instance.gameManager.tutorialStepNum == 7)
            {
                if (Single.Instance.homeManager.tutoFinger10 != null)
                {
                    Single.Instance.homeManager.tutoFinger10.SetActive(false);
                }
                tutoFinger11.gameObject.SetActive(true);
                tutoFinger11.gameObject.transform.localPosition = new Vector3(-374.0f, 13.0f, 0.0f);
            }
        }

	    nowSelectType = type;
        switch (type)
	    {
	        case 0:
	            listAddNum = 0;
                // Titles come from the current language row of the text table, using a fixed entry
                // per type.
                makeTypeNameLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][63];
                break;
	        case 1:
                listAddNum = 6;
                makeTypeNameLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][67];
                break;
            case 2:
                listAddNum = 12;
                makeTypeNameLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][637];
                break;
	    }

        // Tab icons are named by recipe list number, e.g. type 1 tab 2 uses MakeListIcon8. Types 0
        // and 1 take tab names from consecutive text entries starting at 68 + listAddNum, and type
        // 2 from entries starting at 638.
        for (int i = 0; i < 6; i++)
        {
            typeSelectBtnObj[i].SetActive(true);
            typeSelectIconSprite[i].spriteName = "MakeListIcon" + (i + listAddNum).ToString();
            if (type == 0 || type == 1)
            {
                typeNameLabel[i].text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][68 + (i + listAddNum)];
            }
            else if (type == 2)
            {
                typeNameLabel[i].text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][(638 + i)];
            }
        }

        // Type 2 shows only five tabs.
        if (type == 2)
        {
            typeSelectBtnObj[5].SetActive(false);
        }

        // Without the healer weapon, type 0 hides tab 3 and moves tabs 4 and 5 up one 64-unit step
        // to close the gap. Every other case restores tab 3 and the lower positions, which is
        // needed because the same button objects are reused across types.
        if (type == 0)
        {
            if (isHaveHealerWeapon == false)
            {
                typeSelectBtnObj[3].SetActive(false);
                typeSelectBtnObj[4].transform.localPosition = new Vector3(0.0f, -32.0f, 0.0f);
                typeSelectBtnObj[5].transform.localPosition = new Vector3(0.0f, -96.0f, 0.0f);
            }
            else
            {
                typeSelectBtnObj[3].SetActive(true);
                typeSelectBtnObj[4].transform.localPosition = new Vector3(0.0f, -96.0f, 0.0f);
                typeSelectBtnObj[5].transform.localPosition = new Vector3(0.0f, -160.0f, 0.0f);
            }
        }
        else
        {
            typeSelectBtnObj[3].SetActive(true);
            typeSelectBtnObj[4].transform.localPosition = new Vector3(0.0f, -96.0f, 0.0f);
            typeSelectBtnObj[5].transform.localPosition = new Vector3(0.0f, -160.0f, 0.0f);
        }

        // Always starts on tab 0; is_first_open also runs UIPosReset.
        UIRenew(0, true, true);

        TooltipClose();

        transform.localPosition = Vector3.zero;

        // Opening plays sound 11, while tab changes and slot picks play 13.
        Single.Instance.soundManager.ChaSoundCall(11, false);
    }

    /// <summary>
    /// Redraws all twenty slots for tab list_num of the current type. It resets isMakeItem and the
    /// material cache, loads lock states and highlights the tab. Then, for each slot, it reads the
    /// recipe row (item id at index 10) and styles the slot by its lock state. State 2 also checks
    /// up to four materials and clears isMakeItem on any shortfall.
    /// </summary>
    private void UIRenew(int list_num, bool is_reset_pos, bool is_first_open)
    {
        // Every slot starts as makeable; each locked, empty or short-of-materials path below sets
        // it false.
        for (int i = 0; i < 50; i++) isMakeItem[i] = true;
        for (int i = 0; i < 100; i++) isHaveNeedItemCheck[i] = false;

        nowSelectListNum = list_num;
        SetListLockInfo(nowSelectListNum + listAddNum);

        for (int i = 0; i < 6; i++)
        {
            typeSelectFrameSprite[i].transform.gameObject.SetActive(false);
        }
        // Highlights the chosen tab, so list_num must be 0–5 to index the six frames.
        typeSelectFrameSprite[nowSelectListNum].transform.gameObject.SetActive(true);

        for (int i = 0; i < 20; i++)
        {
            // 몇번 ID의 아이템이 여기 슬롯에 들어가는지 알아낸다. slot-> index-> arr_item_data
            int item_id = Single.Instance.gameData.itemMakeData_AnvilWorkbench[nowSelectListNum + listAddNum][i][10];

            // The open button is switched on for every slot here, then hidden by the states that
            // should not offer it.
            lockOpenBtnObj[i].SetActive(true);

            // An item id of 0 or less means an empty row, which falls to the else branch that
            // hides the icon, make and lock widgets.
            if (item_id > 0)
            {
                string item_name = Single.Instance.textData.itemName[Single.Instance.gameManager.nowLanguageType][item_id];
                int grade = Single.Instance.gameData.itemData[item_id][(int)ItemDataIndex.GRADE];
                makeItemIconBackObj[i].SetActive(true);
                switch (listLockInfo[i])
                {
                    // State 0: name in grade colour only, no open button and a full-width
                    // collider.
                    case 0:
                        isMakeItem[i] = false;
                        makeInfoWidgetObj[i].SetActive(false);
                        lockInfoWidgetObj[i].SetActive(true);
                        makeItemListSlotBackSprite[i].spriteName = "Frame_Middle_Cover";

                        lockOpenBtnObj[i].SetActive(false);

                        // The collider is reset here because state 1 may have narrowed the same
                        // slot on an earlier draw.
                        listSelectBtnCollider[i].center = Vector3.zero;
                        listSelectBtnCollider[i].size = new Vector3(450.0f, 97.0f, 0.0f);

                        lockInfoItemNameLabel[i].text = item_name;
                        lockInfoItemNameLabel[i].color = Single.Instance.gameData.gradeColor[grade];
                        break;
                    // State 1: the collider shrinks to 380 wide and shifts 80 left, so its right
                    // edge sits at 110 instead of 225.
                    case 1:
                        isMakeItem[i] = false;
                        makeInfoWidgetObj[i].SetActive(false);
                        lockInfoWidgetObj[i].SetActive(true);

                        lockOpenBtnObj[i].SetActive(true);
                        makeItemListSlotBackSprite[i].spriteName = "Frame_Middle_Cover";

                        listSelectBtnCollider[i].center = new Vector3(-80.0f, 0.0f, 0.0f);
                        listSelectBtnCollider[i].size = new Vector3(380.0f, 97.0f, 0.0f);

                        lockInfoItemNameLabel[i].text = item_name;
                        lockInfoItemNameLabel[i].color = Single.Instance.gameData.gradeColor[grade];
                        // States 1 and 3 set the item icon from the item's atlas and icon number;
                        // state 0 does not.
                        makeItemIconSprite[i].atlas = Single.Instance.gameData.itemIconAtlas[Single.Instance.gameData.itemData[item_id][(int)ItemDataIndex.ICON_INDEX]];
                        makeItemIconSprite[i].spriteName = Single.Instance.gameData.itemData[item_id][(int)ItemDataIndex.ICON_NUM].ToString();

                        // The open price comes from row index 12 and is shown with thousand
                        // separators, e.g. 12500 as 12,500.
                        int open_need_gold = Single.Instance.gameData.itemMakeData_AnvilWorkbench[nowSelectListNum + listAddNum][i][12];
                        lockOpenNeedGoldLabel[i].text = string.Format("{0:N0}", open_need_gold);
                        lockIconSpriteObj[i].transform.localPosition = new Vector3(75.5f, -1.0f, 0.0f);
                        
                        // If the price is above current gold, the label turns red and the slot is
                        // marked as not unlockable; otherwise the label uses the light colour and
                        // unlocking is allowed.
                        if (open_need_gold > Single.Instance.gameManager.GetHaveGold())
                        {
                            lockOpenNeedGoldLabel[i].color = new Color(0.88f, 0.24f, 0.24f);
                            isAbleUnlock[i] = false;
                        }
                        else
                        {
                            lockOpenNeedGoldLabel[i].color = new Color(0.91f, 0.89f, 0.83f);
                            isAbleUnlock[i] = true;
                        }
                    break;
                    // State 2: open recipe. Row indices 0–7 hold four (material id, count) pairs,
                    // and each used pair shows its icon and "owned / needed".
                    case 2:
                        makeInfoWidgetObj[i].SetActive(true);
                        lockInfoWidgetObj[i].SetActive(false);
                        makeItemListSlotBackSprite[i].spriteName = "Frame_In";

                        listSelectBtnCollider[i].center = Vector3.zero;
                        listSelectBtnCollider[i].size = new Vector3(450.0f, 97.0f, 0.0f);

                        makeItemNameLabel[i].text = item_name;
                        makeItemNameLabel[i].color = Single.Instance.gameData.gradeColor[grade];
                        makeItemTypeNameLabel[i].text = Single.Instance.textData.itemTypeName[Single.Instance.gameManager.nowLanguageType][Single.Instance.gameData.itemData[item_id][(int)ItemDataIndex.TYPE]];
                        makeItemIconSprite[i].atlas = Single.Instance.gameData.itemIconAtlas[Single.Instance.gameData.itemData[item_id][(int)ItemDataIndex.ICON_INDEX]];
                        makeItemIconSprite[i].spriteName = Single.Instance.gameData.itemData[item_id][(int)ItemDataIndex.ICON_NUM].ToString();

                        // Both arrays have five entries, but only the first four are filled and
                        // read.
                        int[] need_item_arr_id = new int[5];
                        int[] need_item_arr_num = new int[5];
                        for (int j = 0; j < 4; j++)
                        {
                            need_item_arr_id[j] = Single.Instance.gameData.itemMakeData_AnvilWorkbench[nowSelectListNum + listAddNum][i][j * 2];
                            need_item_arr_num[j] = Single.Instance.gameData.itemMakeData_AnvilWorkbench[nowSelectListNum + listAddNum][i][j * 2 + 1];
                        }

                        if (need_item_arr_id[0] > 0)
                        {
                            needItem1IconSprite[i].transform.gameObject.SetActive(true);
                            needItem1IconSprite[i].spriteName = Single.Instance.gameData.itemData[need_item_arr_id[0]][(int)ItemDataIndex.ICON_NUM].ToString();
                            int have_item_num = 0;
                            // Cache lookup: the first slot in this redraw that needs a given
                            // material asks the inventory, and later slots reuse the stored count.
                            // For example, two recipes needing the same id cause one
                            // GetHaveItemNum call.
                            if (isHaveNeedItemCheck[need_item_arr_id[0]] == true)
                            {
                                have_item_num = haveNeedItemNum[need_item_arr_id[0]];
                            }
                            else
                            {
                                haveNeedItemNum[need_item_arr_id[0]] = Single.Instance.gameManager.inventoryAction.GetHaveItemNum(need_item_arr_id[0]);
                                have_item_num = haveNeedItemNum[need_item_arr_id[0]];
                                isHaveNeedItemCheck[need_item_arr_id[0]] = true;
                            }
                            needItem1NumLabel[i].text = have_item_num.ToString() + " / " + need_item_arr_num[0].ToString();
                            // Met counts show green; a shortfall shows red and makes the slot
                            // unmakeable, though the slot stays selectable for its tooltip.
                            if (have_item_num >= need_item_arr_num[0])
                            {
                                needItem1NumLabel[i].color = new Color(0.65f, 1.0f, 0.16f);
                            }
                            else
                            {
                                needItem1NumLabel[i].color = new Color(1.0f, 0.3f, 0.3f);
                                isMakeItem[i] = false;
                            }
                        }
                        else
                        {
                            needItem1IconSprite[i].transform.gameObject.SetActive(false);
                        }

                        // The second, third and fourth materials repeat the same check for the
                        // pairs at row indices 2–3, 4–5 and 6–7.
                        if (need_item_arr_id[1] > 0)
                        {
                            needItem2IconSprite[i].transform.gameObject.SetActive(true);
                            needItem2IconSprite[i].spriteName = Single.Instance.gameData.itemData[need_item_arr_id[1]][(int)ItemDataIndex.ICON_NUM].ToString();
                            int have_item_num = 0;
                            if (isHaveNeedItemCheck[need_item_arr_id[1]] == true)
                            {
                                have_item_num = haveNeedItemNum[need_item_arr_id[1]];
                            }
                            else
                            {
                                haveNeedItemNum[need_item_arr_id[1]] = Single.Instance.gameManager.inventoryAction.GetHaveItemNum(need_item_arr_id[1]);
                                have_item_num = haveNeedItemNum[need_item_arr_id[1]];
                                isHaveNeedItemCheck[need_item_arr_id[1]] = true;
                            }
                            needItem2NumLabel[i].text = have_item_num.ToString() + " / " + need_item_arr_num[1].ToString();
                            if (have_item_num >= need_item_arr_num[1])
                            {
                                needItem2NumLabel[i].color = new Color(0.65f, 1.0f, 0.16f);
                            }
                            else
                            {
                                needItem2NumLabel[i].color = new Color(1.0f, 0.3f, 0.3f);
                                isMakeItem[i] = false;
                            }
                        }
                        else
                        {
                            needItem2IconSprite[i].transform.gameObject.SetActive(false);
                        }
                        if (need_item_arr_id[2] > 0)
                        {
                            needItem3IconSprite[i].transform.gameObject.SetActive(true);
                            needItem3IconSprite[i].spriteName = Single.Instance.gameData.itemData[need_item_arr_id[2]][(int)ItemDataIndex.ICON_NUM].ToString();
                            int have_item_num = 0;
                            if (isHaveNeedItemCheck[need_item_arr_id[2]] == true)
                            {
                                have_item_num = haveNeedItemNum[need_item_arr_id[2]];
                            }
                            else
                            {
                                haveNeedItemNum[need_item_arr_id[2]] = Single.Instance.gameManager.inventoryAction.GetHaveItemNum(need_item_arr_id[2]);
                                have_item_num = haveNeedItemNum[need_item_arr_id[2]];
                                isHaveNeedItemCheck[need_item_arr_id[2]] = true;
                            }
                            needItem3NumLabel[i].text = have_item_num.ToString() + " / " + need_item_arr_num[2].ToString();
                            if (have_item_num >= need_item_arr_num[2])
                            {
                                needItem3NumLabel[i].color = new Color(0.65f, 1.0f, 0.16f);
                            }
                            else
                            {
                                needItem3NumLabel[i].color = new Color(1.0f, 0.3f, 0.3f);
                                isMakeItem[i] = false;
                            }
                        }
                        else
                        {
                            needItem3IconSprite[i].transform.gameObject.SetActive(false);
                        }
                        if (need_item_arr_id[3] > 0)
                        {
                            needItem4IconSprite[i].transform.gameObject.SetActive(true);
                            needItem4IconSprite[i].spriteName = Single.Instance.gameData.itemData[need_item_arr_id[3]][(int)ItemDataIndex.ICON_NUM].ToString();
                            int have_item_num = 0;
                            if (isHaveNeedItemCheck[need_item_arr_id[3]] == true)
                            {
                                have_item_num = haveNeedItemNum[need_item_arr_id[3]];
                            }
                            else
                            {
                                haveNeedItemNum[need_item_arr_id[3]] = Single.Instance.gameManager.inventoryAction.GetHaveItemNum(need_item_arr_id[3]);
                                have_item_num = haveNeedItemNum[need_item_arr_id[3]];
                                isHaveNeedItemCheck[need_item_arr_id[3]] = true;
                            }
                            needItem4NumLabel[i].text = have_item_num.ToString() + " / " + need_item_arr_num[3].ToString();
                            if (have_item_num >= need_item_arr_num[3])
                            {
                                needItem4NumLabel[i].color = new Color(0.65f, 1.0f, 0.16f);
                            }
                            else
                            {
                                needItem4NumLabel[i].color = new Color(1.0f, 0.3f, 0.3f);
                                isMakeItem[i] = false;
                            }
                        }
                        else
                        {
                            needItem4IconSprite[i].transform.gameObject.SetActive(false);
                        }
                        break;
                    // State 3: locked, with the open button hidden and the lock icon moved to x
                    // 180. SetListLockInfo turns this state into 1 once the matching skill level
                    // is reached.
                    case 3:
                        isMakeItem[i] = false;
                        makeInfoWidgetObj[i].SetActive(false);
                        lockInfoWidgetObj[i].SetActive(true);

                        lockOpenBtnObj[i].SetActive(true);
                        makeItemListSlotBackSprite[i].spriteName = "Frame_Middle_Cover";

                        listSelectBtnCollider[i].center = Vector3.zero;
                        listSelectBtnCollider[i].size = new Vector3(450.0f, 97.0f, 0.0f);

                        lockInfoItemNameLabel[i].text = item_name;
                        lockInfoItemNameLabel[i].color = Single.Instance.gameData.gradeColor[grade];
                        makeItemIconSprite[i].atlas = Single.Instance.gameData.itemIconAtlas[Single.Instance.gameData.itemData[item_id][(int)ItemDataIndex.ICON_INDEX]];
                        makeItemIconSprite[i].spriteName = Single.Instance.gameData.itemData[item_id][(int)ItemDataIndex.ICON_NUM].ToString();

                        lockOpenBtnObj[i].SetActive(false);
                        lockIconSpriteObj[i].transform.localPosition = new Vector3(180.0f, -1.0f, 0.0f);
                        break;
                }
            }
            else
            {
                // Empty row: nothing to make, and every content widget is hidden.
                isMakeItem[i] = false;
                makeInfoWidgetObj[i].SetActive(false);
                makeItemIconBackObj[i].SetActive(false);
                lockInfoWidgetObj[i].SetActive(false);
                makeItemListSlotBackSprite[i].spriteName = "Frame_Middle_Cover";

                listSelectBtnCollider[i].center = Vector3.zero;
                listSelectBtnCollider[i].size = new Vector3(450.0f, 97.0f, 0.0f);
            }
        }

        // Tab changes and opening reset the scroll and close the tooltip; SlotUnlockCall passes
        // false, so the list position and tooltip stay where they are.
        if (is_reset_pos) 
        {
            myScrollView.ResetPosition();
            TooltipClose();
        }

        if (is_first_open)
        {
            StartCoroutine(UIPosReset());
        }
    }

    /// <summary>
    /// Enables centering for 0.2 seconds, then disables it and resets the scroll view, so the list
    /// ends at its start position after centering has acted.
    /// </summary>
    IEnumerator UIPosReset()
    {
        listCenter.enabled = true;
        yield return new WaitForSeconds(0.2f);
        listCenter.enabled = false;
        myScrollView.ResetPosition();
        yield return null;
    }

    /// <summary>
    /// Switches tabs for the current type. Tab 3 of type 0 is ignored without the healer weapon,
    /// matching the button MeOpen hides. At tutorial step 7, picking tab 1 moves the finger onward.
    /// </summary>
    public void ListChange(int list_num)
    {
        if(listAddNum == 0 && list_num == 3 && !isHaveHealerWeapon) return; // 힐러 무기를 소지하고 있지 않은 상태에서 Heal 제조법으로 버튼을 눌렀다면 PASS

        Single.Instance.soundManager.ChaSoundCall(13, false);
        UIRenew(list_num, true, false);

        if (Single.Instance.gameManager.isNowTutorial == true)
        {
            if (Single.Instance.gameManager.tutorialStepNum == 7)
            {
                if (list_num == 1)
                {
                    tutoFinger11.gameObject.transform.localPosition = new Vector3(-15.0f, 69.0f, 0.0f);
                }
            }
        }
    }

    /// <summary>
    /// Selects a slot. Empty rows are ignored; otherwise the tooltip is filled using the isMakeItem
    /// value from the last UIRenew, and the slot frame is highlighted. SlotSelectIni records
    /// nowSelectSlotNum, which MakeStart later reads.
    /// </summary>
    public void SlotSelect(int slot_num)
    {
        int item_id = Single.Instance.gameData.itemMakeData_AnvilWorkbench[nowSelectListNum + listAddNum][slot_num][10];

        if (item_id <= 0) return; // 만들 수 있는 아이템이 없다면

        Single.Instance.soundManager.ChaSoundCall(13, false);

        TooltipOpen(item_id, isMakeItem[slot_num], slot_num);
        SlotSelectIni(slot_num);

        // The tutorial finger advances only for slot 0: on tab 0 at step 6, or on tab 1 at step 7.
        if (Single.Instance.gameManager.isNowTutorial == true)
        {
            if (slot_num == 0)
            {
                if (Single.Instance.gameManager.tutorialStepNum == 6)
                {
                    if (nowSelectListNum == 0)
                    {
                        tutoFinger11.gameObject.transform.localPosition = new Vector3(388.0f, -183.0f, 0.0f);
                    }
                }
                else if (Single.Instance.gameManager.tutorialStepNum == 7)
                {
                    if (nowSelectListNum == 1)
                    {
                        tutoFinger11.gameObject.transform.localPosition = new Vector3(440.0f, -123.0f, 0.0f);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fills the tooltip for item_id. It shows up to three options from item data pairs starting at
    /// OPTION_1_INDEX and OPTION_1_VALUE, stepping by 2, plus the description and an optional skill
    /// row. For a makeable slot it computes the maximum craft count from haveNeedItemNum, which the
    /// preceding UIRenew filled for this slot's materials.
    /// </summary>
    private void TooltipOpen(int item_id, bool is_able_make, int slot_num)
    {
        anvilWorkbenchTooltipWidgetObj.SetActive(true);
        for (int i = 0; i < 3; i++)
        {
            if (Single.Instance.gameData.itemData[item_id][(int)ItemDataIndex.OPTION_1_INDEX + i * 2] > 0)
            {
                anvilWorkbenchItemOptionObj[i].SetActive(true);
                anvilWorkbenchItemOptionNameLabel[i].text = Single.Instance.textData.itemOptionName[Single.Instance.gameManager.nowLanguageType][Single.Instance.gameData.itemData[item_id][(int)ItemDataIndex.OPTION_1_INDEX + i * 2]];
                anvilWorkbenchItemOptionValueLabel[i].text = Single.Instance.gameData.itemData[item_id][(int)ItemDataIndex.OPTION_1_VALUE + i * 2].ToString();
            }
            else
            {
                anvilWorkbenchItemOptionObj[i].SetActive(false);
            }
        }
        anvilWorkbenchItemInfoLabel.text = Single.Instance.textData.itemInfo[Single.Instance.gameManager.nowLanguageType][Single.Instance.gameData.itemData[item_id][(int)ItemDataIndex.EXPLAIN]];
        // A skill index of -1 means none; the info panel then sits at y -3 instead of -70.
        if (Single.Instance.gameData.itemData[item_id][(int)ItemDataIndex.DONATE_SKILL_INDEX] > -1)
        {
            anvilWorkbenchItemOptionSkillObj.SetActive(true);
            anvilWorkbenchItemInfoBack.transform.localPosition = new Vector3(-2.1f, -70.0f, 0.0f);
        }
        else
        {
            anvilWorkbenchItemOptionSkillObj.SetActive(false);
            anvilWorkbenchItemInfoBack.transform.localPosition = new Vector3(-2.1f, -3.0f, 0.0f);
        }

        makeCallBtnObj.SetActive(is_able_make);

        if (is_able_make == true)
        {
            // Each used material allows owned / needed crafts by integer division, and unused
            // pairs give -1 so the minimum skips them. Example: 7 owned of 2 needed gives 3, and
            // 10 of 5 gives 2, so the maximum is 2.
            int[] need_item_arr_id = new int[4];
            int[] need_item_arr_num = new int[4];
            int[] able_num_arr = new int[4];
            for (int i = 0; i < 4; i++)
            {
                need_item_arr_id[i] = Single.Instance.gameData.itemMakeData_AnvilWorkbench[nowSelectListNum + listAddNum][slot_num][i * 2];
                need_item_arr_num[i] = Single.Instance.gameData.itemMakeData_AnvilWorkbench[nowSelectListNum + listAddNum][slot_num][i*2+1];
                if (need_item_arr_id[i] > 0)
                {
                    able_num_arr[i] = haveNeedItemNum[need_item_arr_id[i]] / need_item_arr_num[i];
                }
                else
                {
                    able_num_arr[i] = -1;
                }
            }

            // Starts far above any real count so the first positive ratio replaces it; only
            // positive ratios take part.
            int min_num = 100000000;
            for (int i = 0; i < 4; i++)
            {
                if (able_num_arr[i] > 0 && able_num_arr[i] < min_num)
                {
                    min_num = able_num_arr[i];
                }
            }

            // Every tooltip open for a makeable slot resets the chosen count to 1.
            nowMakeNum = 1;
            nowMakeMaxNum = min_num;
            makeNumLabel.text = nowMakeNum.ToString();
        }
    }
    /// <summary>
    /// Hides the tooltip and clears the slot highlight, leaving nowSelectSlotNum at -1.
    /// </summary>
    private void TooltipClose()
    {
        anvilWorkbenchTooltipWidgetObj.SetActive(false);
        SlotSelectIni(-1);
    }

    /// <summary>
    /// Clears all twenty slot frames, lights the frame at select_num when it is 0 or more, and
    /// stores it as nowSelectSlotNum; -1 means no selection.
    /// </summary>
    private void SlotSelectIni(int select_num)
    {
        for (int i = 0; i < 20; i++)
        {
            makeItemSelectFrameSprite[i].transform.gameObject.SetActive(false);
        }

        if (select_num > -1)
        {
            makeItemSelectFrameSprite[select_num].transform.gameObject.SetActive(true);
        }

        nowSelectSlotNum = select_num;
    }

    /// <summary>
    /// Opens a locked slot for the gold price at row index 12. If gold is short it returns with
    /// nothing changed. Otherwise it deducts the price, sets the slot to state 2, saves the lock
    /// array and redraws without resetting the scroll or tooltip.
    /// </summary>
    public void SlotUnlockCall(int slot_num)
    {
        int open_need_gold = Single.Instance.gameData.itemMakeData_AnvilWorkbench[nowSelectListNum + listAddNum][slot_num][12];

        if (Single.Instance.gameManager.GetHaveGold() < open_need_gold)
        {
            return;
        }

        Single.Instance.gameManager.HaveGoldChange(open_need_gold * (-1));
        listLockInfo[slot_num] = 2;
        // The saved form is 50 comma-separated numbers (49 commas), which SetListLockInfo reads
        // back with Split. States raised to 1 in memory by skill level are saved along with the
        // new 2.
        string str_list_lock_info = string.Empty;
        for(int i=0;i<49;i++)
        {
            str_list_lock_info += listLockInfo[i].ToString() + ",";
        }
        str_list_lock_info += listLockInfo[49].ToString();
        // The key is the recipe list number appended to the prefix, e.g. type 1 tab 2 saves under
        // AnvilWorkbenchListLock8.
        SPrefs.SetString("AnvilWorkbenchListLock" + (nowSelectListNum + listAddNum).ToString(), str_list_lock_info);

        UIRenew(nowSelectListNum, false, false);
    }

    /// <summary>
    /// Moves the window back off-screen and stops list centering in case UIPosReset is still inside
    /// its 0.2-second window. During the tutorial it also hides the finger.
    /// </summary>
    public void MeClose()
    {
        transform.localPosition = new Vector3(-2000.0f, 0.0f, 0.0f);
        listCenter.enabled = false;
        if (Single.Instance.gameManager.isNowTutorial == true)
        {
            tutoFinger11.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Lowers the count by one, never below 1.
    /// </summary>
    public void MakeNumChagneLeft()
    {
        nowMakeNum--;
        if (nowMakeNum < 1) nowMakeNum = 1;

        makeNumLabel.text = nowMakeNum.ToString();
    }
    /// <summary>
    /// Raises the count by one, up to nowMakeMaxNum. At tutorial step 6, reaching 5 or more moves
    /// the finger to its next spot.
    /// </summary>
    public void MakeNumChangeRight()
    {
        nowMakeNum++;
        if (nowMakeNum > nowMakeMaxNum) nowMakeNum = nowMakeMaxNum;

        makeNumLabel.text = nowMakeNum.ToString();

        // 1~5 버튼 튜토리얼 체크
        if(nowMakeNum >= 5)
        {
            if (Single.Instance.gameManager.isNowTutorial == true)
            {
                if (Single.Instance.gameManager.tutorialStepNum == 6)
                {
                    tutoFinger11.gameObject.transform.localPosition = new Vector3(355.0f, -238.0f, 0.0f);
                }
            }
        }
    }
    /// <summary>
    /// Example: 30 minus 50 is -20, which is clamped to 1.
    /// </summary>
    public void MakeNumChangeLeft_50()
    {
        nowMakeNum -= 50;
        if (nowMakeNum < 1) nowMakeNum = 1;

        makeNumLabel.text = nowMakeNum.ToString();
    }
    /// <summary>
    /// Example: from 1 with a maximum of 120 this gives 51, while from 100 it clamps to 120. It
    /// uses the same tutorial check as MakeNumChangeRight.
    /// </summary>
    public void MakeNumChangeRight_50()
    {
        nowMakeNum += 50;
        if (nowMakeNum > nowMakeMaxNum) nowMakeNum = nowMakeMaxNum;

        makeNumLabel.text = nowMakeNum.ToString();

        // 1~5 버튼 튜토리얼 체크
        if (nowMakeNum >= 5)
        {
            if (Single.Instance.gameManager.isNowTutorial == true)
            {
                if (Single.Instance.gameManager.tutorialStepNum == 6)
                {
                    tutoFinger11.gameObject.transform.localPosition = new Vector3(355.0f, -238.0f, 0.0f);
                }
            }
        }
    }
    /// <summary>
    /// Jumps to the maximum computed in TooltipOpen; at tutorial step 7 it moves the finger.
    /// </summary>
    public void MakeMax()
    {
        nowMakeNum = nowMakeMaxNum;

        makeNumLabel.text = nowMakeNum.ToString();

        // 튜토리얼
        if (Single.Instance.gameManager.isNowTutorial == true)
        {
            if (Single.Instance.gameManager.tutorialStepNum == 7)
            {
                tutoFinger11.gameObject.transform.localPosition = new Vector3(353.0f, -237.0f, 0.0f);
            }
        }
    }

    /// <summary>
    /// Sends the order with the type, recipe list number, selected slot, chosen count and the time
    /// from row index 11, then closes the common UI. nowSelectSlotNum must hold a real slot from
    /// SlotSelect, because -1 would not index a recipe row.
    /// </summary>
    public void MakeStart()
    {
        int result_need_time = Single.Instance.gameData.itemMakeData_AnvilWorkbench[nowSelectListNum + listAddNum][nowSelectSlotNum][11];

        Single.Instance.gameManager.pcAction.ItemMakeCall(nowSelectType, nowSelectListNum + listAddNum, nowSelectSlotNum, nowMakeNum, result_need_time);
        Single.Instance.homeManager.CommonUIClose();

        if (Single.Instance.gameManager.isNowTutorial == true)
        {
            if (Single.Instance.gameManager.tutorialStepNum == 6 || Single.Instance.gameManager.tutorialStepNum == 7)
            {
                tutoFinger11.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Loads the saved lock states for recipe list list_num into listLockInfo, then promotes state
    /// 3 to 1 where skill levels allow; the promotion happens in memory only. Example: list 8 (type
    /// 1 tab 2) with weapon-making level 2 opens slots 2 and 3 for i 0 and slots 4 and 5 for i 1.
    /// Lists not named below, such as 12, get no promotion.
    /// </summary>
    private void SetListLockInfo(int list_num)
    {
        // Each comma-separated value becomes one entry; SlotUnlockCall writes 50 values, which
        // fill the whole array.
        string[] str_lock_info = SPrefs.GetString("AnvilWorkbenchListLock" + list_num.ToString()).Split(',');
        for (int i = 0; i < str_lock_info.Length; i++)
        {
            listLockInfo[i] = int.Parse(str_lock_info[i]);
        }

        int make_weapon_lv = Single.Instance.gameManager.pcSkillLevel[(int)SkillWindowIndex.WEAPON_MAKE];
        int make_shield_lv = Single.Instance.gameManager.pcSkillLevel[(int)SkillWindowIndex.SHIELD_MAKE];
        int make_helmet_lv = Single.Instance.gameManager.pcSkillLevel[(int)SkillWindowIndex.HELMET_MAKE];
        int make_robe_lv = Single.Instance.gameManager.pcSkillLevel[(int)SkillWindowIndex.ROBE_MAKE];

        // These lists raise one slot per weapon level, starting at slot 1, e.g. level 2 raises
        // slots 1 and 2; slot 0 is never touched here.
        if (list_num == 0 || list_num == 1 || list_num == 2 || list_num == 3 || list_num == 6 || list_num == 7)
        {
            if (make_weapon_lv > 0)
            {
                for (int i = 0; i < make_weapon_lv; i++)
                {
                    if (listLockInfo[i + 1] == 3) listLockInfo[i + 1] = 1;
                }
            }
        }
        else if (list_num == 4 || list_num == 5 || list_num == 8 || list_num == 9 || list_num == 10 || list_num == 11)
        {
            if (make_weapon_lv > 0)
            {
                for (int i = 0; i < make_weapon_lv; i++)
                {
                    if (listLockInfo[(i + 1) * 2] == 3) listLockInfo[(i + 1) * 2] = 1;
                    if (listLockInfo[(i + 1) * 2 + 1] == 3) listLockInfo[(i + 1) * 2 + 1] = 1;
                }
            }
        }
        else if (list_num == 13)
        {
            // List 13: slots 1–3 each need level 1 of its own skill. Slots 4–7 and 8–11 open one
            // per level of two further skills, with the nth slot of a group needing a level above
            // n, e.g. slot 6 needs level 3.
            if (listLockInfo[1] == 3 && make_shield_lv > 0) listLockInfo[1] = 1;
            if (listLockInfo[2] == 3 && make_helmet_lv > 0) listLockInfo[2] = 1;
            if (listLockInfo[3] == 3 && make_robe_lv > 0) listLockInfo[3] = 1;

            int make_armhead_lv = Single.Instance.gameManager.pcSkillLevel[(int)SkillWindowIndex.ARMHEAD_MAKE];
            if (listLockInfo[4] == 3 && make_armhead_lv > 0) listLockInfo[4] = 1;
            if (listLockInfo[5] == 3 && make_armhead_lv > 1) listLockInfo[5] = 1;
            if (listLockInfo[6] == 3 && make_armhead_lv > 2) listLockInfo[6] = 1;
            if (listLockInfo[7] == 3 && make_armhead_lv > 3) listLockInfo[7] = 1;

            int make_armfoot_lv = Single.Instance.gameManager.pcSkillLevel[(int)SkillWindowIndex.ARMFOOT_MAKE];
            if (listLockInfo[8] == 3 && make_armfoot_lv > 0) listLockInfo[8] = 1;
            if (listLockInfo[9] == 3 && make_armfoot_lv > 1) listLockInfo[9] = 1;
            if (listLockInfo[10] == 3 && make_armfoot_lv > 2) listLockInfo[10] = 1;
            if (listLockInfo[11] == 3 && make_armfoot_lv > 3) listLockInfo[11] = 1;
        }
        else if (list_num == 14)
        {
            // List 14 repeats the first seven rules of list 13, reading the level at skill index
            // 10 for slots 4–7.
            if (listLockInfo[1] == 3 && make_shield_lv > 0) listLockInfo[1] = 1;
            if (listLockInfo[2] == 3 && make_helmet_lv > 0) listLockInfo[2] = 1;
            if (listLockInfo[3] == 3 && make_robe_lv > 0) listLockInfo[3] = 1;

            int make_armhead_lv = Single.Instance.gameManager.pcSkillLevel[10];
            if (listLockInfo[4] == 3 && make_armhead_lv > 0) listLockInfo[4] = 1;
            if (listLockInfo[5] == 3 && make_armhead_lv > 1) listLockInfo[5] = 1;
            if (listLockInfo[6] == 3 && make_armhead_lv > 2) listLockInfo[6] = 1;
            if (listLockInfo[7] == 3 && make_armhead_lv > 3) listLockInfo[7] = 1;
        }
        else if(list_num == 15)
        {
            // List 15: three groups of four slots, starting at 0, 4 and 8, each opened one per
            // level of its own skill.
            int make_armhead_lv = Single.Instance.gameManager.pcSkillLevel[(int)SkillWindowIndex.ARMHEAD_MAKE];
            if (listLockInfo[0] == 3 && make_armhead_lv > 0) listLockInfo[0] = 1;
            if (listLockInfo[1] == 3 && make_armhead_lv > 1) listLockInfo[1] = 1;
            if (listLockInfo[2] == 3 && make_armhead_lv > 2) listLockInfo[2] = 1;
            if (listLockInfo[3] == 3 && make_armhead_lv > 3) listLockInfo[3] = 1;

            int make_armfoot_lv = Single.Instance.gameManager.pcSkillLevel[(int)SkillWindowIndex.ARMFOOT_MAKE];
            if (listLockInfo[4] == 3 && make_armfoot_lv > 0) listLockInfo[4] = 1;
            if (listLockInfo[5] == 3 && make_armfoot_lv > 1) listLockInfo[5] = 1;
            if (listLockInfo[6] == 3 && make_armfoot_lv > 2) listLockInfo[6] = 1;
            if (listLockInfo[7] == 3 && make_armfoot_lv > 3) listLockInfo[7] = 1;

            int make_armless_lv = Single.Instance.gameManager.pcSkillLevel[(int)SkillWindowIndex.ARMLESS_MAKE];
            if (listLockInfo[8] == 3 && make_armless_lv > 0) listLockInfo[8] = 1;
            if (listLockInfo[9] == 3 && make_armless_lv > 1) listLockInfo[9] = 1;
            if (listLockInfo[10] == 3 && make_armless_lv > 2) listLockInfo[10] = 1;
            if (listLockInfo[11] == 3 && make_armless_lv > 3) listLockInfo[11] = 1;
        }
        else if (list_num == 16)
        {
            // List 16 uses the same three-group pattern with three other skills.
            int make_hel_lv = Single.Instance.gameManager.pcSkillLevel[(int)SkillWindowIndex.HEL_MAKE];
            if (listLockInfo[0] == 3 && make_hel_lv > 0) listLockInfo[0] = 1;
            if (listLockInfo[1] == 3 && make_hel_lv > 1) listLockInfo[1] = 1;
            if (listLockInfo[2] == 3 && make_hel_lv > 2) listLockInfo[2] = 1;
            if (listLockInfo[3] == 3 && make_hel_lv > 3) listLockInfo[3] = 1;

            int make_stormpeak_lv = Single.Instance.gameManager.pcSkillLevel[(int)SkillWindowIndex.STORMPEAK_MAKE];
            if (listLockInfo[4] == 3 && make_stormpeak_lv > 0) listLockInfo[4] = 1;
            if (listLockInfo[5] == 3 && make_stormpeak_lv > 1) listLockInfo[5] = 1;
            if (listLockInfo[6] == 3 && make_stormpeak_lv > 2) listLockInfo[6] = 1;
            if (listLockInfo[7] == 3 && make_stormpeak_lv > 3) listLockInfo[7] = 1;

            int make_nixcrevasse_lv = Single.Instance.gameManager.pcSkillLevel[(int)SkillWindowIndex.NIXCREVASSE_MAKE];
            if (listLockInfo[8] == 3 && make_nixcrevasse_lv > 0) listLockInfo[8] = 1;
            if (listLockInfo[9] == 3 && make_nixcrevasse_lv > 1) listLockInfo[9] = 1;
            if (listLockInfo[10] == 3 && make_nixcrevasse_lv > 2) listLockInfo[10] = 1;
            if (listLockInfo[11] == 3 && make_nixcrevasse_lv > 3) listLockInfo[11] = 1;
        }
    }
}
