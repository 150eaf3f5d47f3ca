/*
 * Keeps an eight-slot quick bar of item IDs and counts, saves it as two comma-separated SPrefs
 * strings, draws it into sprites and labels, and moves items between it and the inventory.
 * QuickSlotDataIni must run before the other calls, because it loads the arrays and the cooldown
 * links that they read. In battle, or in the heal tutorial step, using a Use item takes one from
 * its count and starts a two-second global cool that blocks every slot. It also adds seconds to a
 * shared group countdown, which one coroutine ticks down once a second while it refreshes the slot
 * overlays. Touching a weapon equips it or unequips it, and the auto-battle helpers pick slots by
 * the categories that HaveItemTypeRenew derives from item IDs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using ChannelDefence;

public class UI_QuickSlot : MonoBehaviour
{
    /// <summary>
    /// Item ID per slot, where zero or less means empty. Index i in every eight-entry array of this
    /// class refers to the same slot.
    /// </summary>
    public int[] haveItemID = new int[8];
    /// <summary>
    /// Stack count per slot. QuickSlotUIRenew shows the number only when it is above one.
    /// </summary>
    public int[] haveItemNum = new int[8];
    public UISprite[] quickSlotItemIconSprite = new UISprite[8];
    public UISprite[] quickSlotSelectFrameSprite = new UISprite[8];
    public UILabel[] quickSlotItemNumLabel = new UILabel[8];
    /// <summary>
    /// Dark overlay per slot. It is shown while the slot's group is cooling or during the global
    /// cool, and the matching coolTimeLabel holds either the seconds left or the global-cool text.
    /// </summary>
    public GameObject[] coolTimeBackObj = new GameObject[8];
    public UILabel[] coolTimeLabel = new UILabel[8];

    /// <summary>
    /// Seconds left for each cooldown group, indexed by the item's group ID minus 100, which keeps
    /// it to 0–49. All slots in one group share an entry, and UseItemCoolTimeRun counts the entries
    /// down.
    /// </summary>
    private int[] coolTimeEffNum = new int[50];
    /// <summary>
    /// Cooldown group index for each slot. It is -1 when the slot is empty or when its item's group
    /// falls outside 0–49, and CoolTimeItemRegistrationCheck sets it.
    /// </summary>
    private int[] slotCoolTimeEffNum = new int[8];
    /// <summary>
    /// True while the slot's group still has seconds left. SlotTouchCall and the auto-battle
    /// helpers skip slots marked true.
    /// </summary>
    private bool[] isSlotCoolTime = new bool[8];

    /// <summary>
    /// Index of the slot holding the equipped weapon, or -1 when no weapon is equipped. Only that
    /// slot's select frame stays lit.
    /// </summary>
    public int nowUsingWeaponSlotNum;
    /// <summary>
    /// True when the panel is slid in at x 0, and false when it is pushed out to x -556.
    /// </summary>
    public bool isQuickSlotOpen;
    public GameObject moveBtnObj;

    public GameObject toLeftIconObj;
    public GameObject toRightIconObj;
    public TweenPosition quickSlotTP;

    public GameObject emotionActionWidgetObj;

    /// <summary>
    /// Handle of the running countdown coroutine. Null means no countdown is running, and
    /// CooltimeAdd checks this so it starts only one.
    /// </summary>
    IEnumerator Coru_UseItemCoolTimeRun;
    /// <summary>
    /// Set by each use of an item. While it is set, every touch and every auto-battle use is
    /// refused, until GlobalCoolDelayTrue clears it two seconds later.
    /// </summary>
    bool isUseItemGlobalCool;

    /// <summary>
    /// Stays true while an ObjSelectDelayTrue coroutine is pending, so a second one is not started.
    /// </summary>
    bool isObjSelectDelayTrueProcessingl;

    /// <summary>
    /// Set by AutoBattleStart and cleared by AutoBattleStop. While true, a used-up slot is handed
    /// to the inventory for refilling, and BuffAutoCheck keeps looping.
    /// </summary>
    private bool isNowAutoBattle;

    /// <summary>
    /// 오토 전투시 자동 체크 부분중 중첩 방지
    /// </summary>
    private IEnumerator Coru_AutoBattle_BuffUse;

    /// <summary>
    /// 오토 전투시 자동 체크 부분중 중첩 방지
    /// </summary>
    private IEnumerator Coru_AutoBattle_BoostUse;

    /// <summary>
    /// 보유 아이템 타입 1: 힐, 2: 방어막, 3: 부스트, 4 : 버프, 0 : 없음
    /// </summary>
    public int[] haveItemType = new int[8];

    /// <summary>
    /// Handle of the ten-second BuffAutoCheck loop, kept so that a restart can stop the old loop
    /// first.
    /// </summary>
    private IEnumerator Coru_BuffAutoCheck;

    public GameObject scrollViewObj;

    /// <summary>
    /// Tutorial pointer that the TutoFinger calls move over a slot's x position.
    /// </summary>
    public GameObject tutoFinger7;

    // Use this for initialization
    void Start ()
    {
        // Clears the auto-battle state and the coroutine handles. Slot contents are loaded
        // separately by QuickSlotDataIni.
        isNowAutoBattle = false;
        haveItemType = new int[8];

        Coru_AutoBattle_BuffUse = null;
        Coru_AutoBattle_BoostUse = null;
        Coru_BuffAutoCheck = null;
    }
	
	// Update is called once per frame
	void Update ()
    {
        
    }

    public void EmotionActionWidgetOnOff( bool is_on )
    {
        emotionActionWidgetObj.SetActive( is_on );
    }

    // 인벤토리 오픈시
    public void InvenOpen()
    {
        // Pins the bar at x 10 and snaps the sliding panel fully in with no tween. It also hides
        // the slide button for as long as the inventory stays open.
        transform.localPosition = new Vector3( 10.0f, 0.0f, 0.0f );
        quickSlotTP.transform.localPosition = Vector3.zero;
        moveBtnObj.SetActive( false );
    }

    // 인벤토리 클로즈시
    public void InvenClose()
    {
        // Restores the bar's x from gameManager.uiLeftAddValue and puts the panel where
        // isQuickSlotOpen says, with no tween.
        transform.localPosition = new Vector3( Single.Instance.gameManager.uiLeftAddValue, 0.0f, 0.0f );

        if ( isQuickSlotOpen )
        {
            quickSlotTP.transform.localPosition = Vector3.zero;
        }
        else
        {
            quickSlotTP.transform.localPosition = new Vector3( -556.0f, 0.0f, 0.0f );
        }

        moveBtnObj.SetActive( true );

        // During the quick-slot tutorial step, the finger is placed over the first slot that holds
        // item 1001.
        if ( Single.Instance.gameManager.isNowTutorial && Single.Instance.gameManager.tutorialStepNum == 10 ) // 퀵슬롯 사용 튜토
        {
            TutoFingerCall_1();
        }
    }

    /// <summary>
    /// Slides the panel open or closed with a 0.5 s tween between x 0 and x -556, and swaps the
    /// arrow icons to match.
    /// </summary>
    public void QuickSlotMove()
    {
        Debug.Log( "움 직 여" );

        // If object selection was on, it is switched off at once and switched back on 0.2 s later.
        // If it was already off, it stays off.
        if ( Single.Instance.gameManager.isNowObjSelect && !isObjSelectDelayTrueProcessingl )
        {
            isObjSelectDelayTrueProcessingl = true;
            StartCoroutine( ObjSelectDelayTrue() );
        }

        Single.Instance.gameManager.isNowObjSelect = false;

        if ( isQuickSlotOpen )
        {
            isQuickSlotOpen = false;

            quickSlotTP.from.x = 0.0f;
            quickSlotTP.to.x = -556.0f;
            quickSlotTP.duration = 0.5f;
            // ResetToBeginning rewinds the tween so it replays from the new from value instead of
            // resuming where it stopped.
            quickSlotTP.ResetToBeginning();
            quickSlotTP.enabled = true;

            toLeftIconObj.SetActive( true );
            toRightIconObj.SetActive( false );
        }
        else
        {
            isQuickSlotOpen = true;

            quickSlotTP.from.x = -556.0f;
            quickSlotTP.to.x = 0.0f;
            quickSlotTP.duration = 0.5f;
            quickSlotTP.ResetToBeginning();
            quickSlotTP.enabled = true;

            toLeftIconObj.SetActive( false );
            toRightIconObj.SetActive( true );
        }
    }

    /// <summary>
    /// Loads the state written by QuickSlotItemSave. Each stored string must hold eight integers:
    /// fewer entries or non-numeric text raises an exception during parsing.
    /// </summary>
    public void QuickSlotDataIni()
    {
        isObjSelectDelayTrueProcessingl = false;

        isQuickSlotOpen = true;
        isUseItemGlobalCool = false;

        // After a load no weapon is equipped, even when a weapon sits in a slot.
        nowUsingWeaponSlotNum = -1;

        string[] haveItemIDStr = SPrefs.GetString( "QuickSlotHaveItemID" ).Split( new char[] { ',' } );
        string[] haveItemNumStr = SPrefs.GetString( "QuickSlotHaveItemNum" ).Split( new char[] { ',' } );

        for ( int loop = 0; loop < 8; ++loop )
        {
            haveItemID[loop] = int.Parse( haveItemIDStr[loop] );

            if ( haveItemID[loop] > 0 )
            {
                // Links the slot to its cooldown group and shows any seconds that group still has
                // left.
                CoolTimeItemRegistrationCheck( loop );
            }
            else
            {
                slotCoolTimeEffNum[loop] = -1;
            }

            haveItemNum[loop] = int.Parse( haveItemNumStr[loop] );

            isSlotCoolTime[loop] = false;
        }

        for ( int loop = 0; loop > 50; ++loop )
        {
            coolTimeEffNum[loop] = 0;
        }

        QuickSlotUIRenew();
    }

    // 사용중 슬롯 UI 재갱신
    void UsingSlotFrameRenew()
    {
        // Turns off all eight select frames, then lights only the equipped weapon's frame. This
        // also cancels any use flash still showing from UseItemUse.
        for ( int loop = 0; loop < 8; ++loop )
        {
            quickSlotSelectFrameSprite[loop].gameObject.SetActive( false );
        }

        if ( nowUsingWeaponSlotNum > -1 )
        {
            quickSlotSelectFrameSprite[nowUsingWeaponSlotNum].gameObject.SetActive( true );
        }
    }

    /// <summary>
    /// Finds each item's data row through GetItemDataRow, then picks the atlas from the
    /// IconAtlasNum column and the sprite name from the IconSpriteNum column. For example, a count
    /// of 1 shows no number and a count of 5 shows "5".
    /// </summary>
    public void QuickSlotUIRenew() // UI 갱신
    {
        for ( int loop = 0; loop < 8; ++loop )
        {
            if ( haveItemID[loop] > 0 )
            {
                quickSlotItemIconSprite[loop].gameObject.SetActive( true );
                quickSlotItemIconSprite[loop].atlas = Single.Instance.gameData.itemIconAtlas[ Single.Instance.gameData.itemData[Single.Instance.gameData.GetItemDataRow( haveItemID[loop] )][(int)Define.E_ItemData.IconAtlasNum] ];
                quickSlotItemIconSprite[loop].spriteName = Single.Instance.gameData.itemData[Single.Instance.gameData.GetItemDataRow( haveItemID[loop] )][(int)Define.E_ItemData.IconSpriteNum].ToString();

                if ( haveItemNum[loop] > 1 )
                {
                    quickSlotItemNumLabel[loop].text = haveItemNum[loop].ToString();
                }
                else
                {
                    quickSlotItemNumLabel[loop].text = string.Empty;
                }
            }
            else
            {
                quickSlotItemIconSprite[loop].gameObject.SetActive( false );
                quickSlotItemNumLabel[loop].text = string.Empty;
            }
        }

        UsingSlotFrameRenew();
    }

    /// <summary>
    /// Entry point for a player's touch, treated as a manual touch.
    /// </summary>
    public void SlotTouch( int touch_num )
    {
        SlotTouchCall( touch_num, false );
    }

    /// <summary>
    /// Handles every slot touch. With the inventory open it acts as a drag: a selected inventory
    /// item goes into this slot, or else this slot's item goes back to the inventory. Otherwise it
    /// uses a Use item or equips or unequips a weapon. With auto_touch set, the use path runs even
    /// while the inventory is open.
    /// </summary>
    public void SlotTouchCall( int touch_num, bool auto_touch )
    {
        Single.Instance.gameManager.isNowObjSelect = false;

        // The global cool blocks drags as well as uses.
        if ( isUseItemGlobalCool )
        {
            return;
        }

        bool is_drag = Single.Instance.gameManager.isNowInventoryOpen;

        if (auto_touch)
        {
            is_drag = false;
        }

        if ( is_drag ) // 인벤토리가 열려있으면
        {
            if ( Single.Instance.gameManager.inventoryAction.selectSlotAry.Count > 0 ) // 선택 슬롯이 비어있지 않으면
            {
                // 현재 선택슬롯이 개인템이고 교환불가 일때 그대로 함수 빠져 나가게함
                int select_slot_item_id = Single.Instance.gameManager.inventoryAction.haveItemID[(int)Single.Instance.gameManager.inventoryAction.selectSlotAry[0]];
                int fix_select_slot_item_id = 0;
                // IDs above 9999999, which have eight or more digits, keep only their first three
                // digits as the itemData index. For example, 10100001 becomes 101. Smaller IDs are
                // used as they are, with no GetItemDataRow lookup.
                if (select_slot_item_id > 9999999)
                {
                    fix_select_slot_item_id = int.Parse(select_slot_item_id.ToString().Substring(0, 3));
                }
                else
                {
                    fix_select_slot_item_id = select_slot_item_id;
                }

                if (Single.Instance.gameData.itemData[fix_select_slot_item_id][(int)Define.E_ItemData.IsChange] == 0) // 0이면 교환 불가
                {
                    // Shows a message pair and clears the inventory selection, leaving the slot as
                    // it was.
                    Single.Instance.gameManager.BrieflyMessageCall( 41, 42 );
                    Single.Instance.gameManager.inventoryAction.SelectIni();

                    return;
                }

                // Only the first selected inventory slot is moved.
                InvenItemToQuickSlot( (int)Single.Instance.gameManager.inventoryAction.selectSlotAry[0], touch_num );
            }
            else // 선택 슬롯이 비어있으면
            {
                if ( haveItemID[touch_num] <= 0 ) // 퀵슬롯 비어있으면 
                {
                    return;
                }
                else
                {
                    // When the inventory is full the item stays in the quick slot and a message is
                    // shown.
                    if ( Single.Instance.gameManager.inventoryAction.ISInvenFull() ) // 인벤토리가 꽉차있으면
                    {
                        Single.Instance.gameManager.BrieflyMessageCall( 49, 50 );
                        return;
                    }
                    else
                    {
                        QuickSlotItemToInven( touch_num );
                    }
                }
            }

            // A drag in either direction changes what this slot holds, so the weapon equipped from
            // it is dropped and the model is redrawn.
            if ( nowUsingWeaponSlotNum == touch_num ) // 사용중인무기 아이템이면
            {
                Single.Instance.gameManager.pcNowUsingWeaponID = -1;
                nowUsingWeaponSlotNum = -1;

                Single.Instance.gameManager.PCModelingRenew();
                UsingSlotFrameRenew();
            }
        }
        else // 인벤토리가 안열려져있으면
        {
            // Unlike QuickSlotMove, this path starts the delay even when object selection was
            // already off, so selection always comes back on 0.2 s later.
            if ( !isObjSelectDelayTrueProcessingl )
            {
                isObjSelectDelayTrueProcessingl = true;
                StartCoroutine( ObjSelectDelayTrue() );
            }

            int touchItemID = haveItemID[touch_num];

            if ( touchItemID <= 0 ) // 빈슬롯이면
            {
                return;
            }
            else // 빈슬롯아니면
            {
                // A slot in group cool refuses only itself. Slots in other groups stay usable
                // unless the global cool is set.
                if ( isSlotCoolTime[touch_num] ) // 해당 슬롯만 쿨일경우
                {
                    return;
                }
                else // 해당슬롯도 쿨아니면
                {
                    if ( Single.Instance.gameData.itemData[Single.Instance.gameData.GetItemDataRow( touchItemID )][(int)Define.E_ItemData.ItemType] == (int)Define.E_ItemType.Use ) // 사용시템이면
                    {
                        // Tutorial step 10 allows the item to be used outside battle. It follows
                        // the same count and cooldown steps as battle use, but it ends with
                        // townManager.TutorialHeal and hides the finger instead of calling
                        // ScrollUseCall.
                        if ( Single.Instance.gameManager.isNowTutorial && Single.Instance.gameManager.tutorialStepNum == 10 ) // 튜토면
                        {
                            // Once the count reaches zero the slot ID becomes 0 and the count
                            // stays at 0. No group lock is set in that case, but CooltimeAdd still
                            // adds the group's seconds.
                            haveItemNum[touch_num] -= 1;
                            isUseItemGlobalCool = true;

                            if ( haveItemNum[touch_num] <= 0 )
                            {
                                haveItemID[touch_num] = 0;
                            }
                            else
                            {
                                // Example: slots 2 and 5 are both in group 3, and the item's
                                // Variance7 is 10. Using slot 2 marks both slots as cooling and
                                // labels each of them "10".
                                int coolGroupNum = slotCoolTimeEffNum[touch_num];
                                int cool_time = Single.Instance.gameData.itemData[Single.Instance.gameData.GetItemDataRow( haveItemID[touch_num] )][(int)Define.E_ItemData.Variance7];

                                for ( int loop = 0; loop < 8; ++loop ) // 퀵슬롯 쿨적용
                                {
                                    // An empty or ungrouped slot has group -1, which no countdown
                                    // clears, so an item with no group locks no slot; the global
                                    // cool still holds every slot for two seconds.
                                    if ( coolGroupNum > -1 && slotCoolTimeEffNum[loop] == coolGroupNum )
                                    {
                                        isSlotCoolTime[loop] = true;
                                        coolTimeBackObj[loop].SetActive( true );
                                        coolTimeLabel[loop].text = cool_time.ToString();
                                    }
                                }
                            }

                            StartCoroutine( GlobalCoolDelayTrue() );
                            CooltimeAdd( touchItemID ); // 튜토리얼 힐포션 쿨타임 갱신
                            QuickSlotItemSave();
                            QuickSlotUIRenew();
                            StartCoroutine( UseItemUse( touch_num ) );

                            Single.Instance.townManager.TutorialHeal();

                            tutoFinger7.gameObject.SetActive( false );
                        }
                        else // 튜토아니면
                        {
                            if ( !Single.Instance.gameManager.isNowBattle ) // 일반상태이면
                            {
                                // Outside battle and outside the tutorial, a Use item is not used
                                // up; only a message is shown.
                                Single.Instance.gameManager.BrieflyMessageCall( 603, 604 );
                            }
                            else // 배틀중이면
                            {
                                haveItemNum[touch_num] -= 1;
                                isUseItemGlobalCool = true;

                                if ( haveItemNum[touch_num] <= 0 ) // 갯수가 없는경우
                                {
                                    int temp_slot_item_id = haveItemID[touch_num];

                                    haveItemID[touch_num] = 0;

                                    // During auto battle the spent item ID and the slot index go
                                    // to inventoryAction.PassToSlot. haveItemType is then rebuilt,
                                    // so the auto helpers see whatever the slot now holds.
                                    if ( isNowAutoBattle ) // 자동 전투중이면
                                    {
                                        Single.Instance.gameManager.inventoryAction.PassToSlot( temp_slot_item_id, touch_num );
                                        HaveItemTypeRenew();
                                    }
                                }
                                else // 갯수가 있는경우
                                {
                                    int coolGroupNum = slotCoolTimeEffNum[touch_num];
                                    int cool_time = Single.Instance.gameData.itemData[Single.Instance.gameData.GetItemDataRow( haveItemID[touch_num] )][(int)Define.E_ItemData.Variance7];

                                    for ( int loop = 0; loop < 8; ++loop ) // 퀵슬롯 쿨적용
                                    {
                                        if ( coolGroupNum > -1 && slotCoolTimeEffNum[loop] == coolGroupNum )
                                        {
                                            isSlotCoolTime[loop] = true;
                                            coolTimeBackObj[loop].SetActive( true );
                                            coolTimeLabel[loop].text = cool_time.ToString();
                                        }
                                    }
                                }

                                // Order: the global-cool coroutine marks all slots first, then
                                // CooltimeAdd adds the group's seconds, then the state is saved,
                                // redrawn and flashed.
                                StartCoroutine( GlobalCoolDelayTrue() );
                                CooltimeAdd( touchItemID ); // 일반사용 쿨타임 갱신
                                QuickSlotItemSave();
                                QuickSlotUIRenew();
                                StartCoroutine( UseItemUse( touch_num ) );

                                // pcAction.ScrollUseCall is given the item ID captured before the
                                // count was lowered, so it still gets the ID even when the slot
                                // was just emptied.
                                Single.Instance.gameManager.pcAction.ScrollUseCall( touchItemID );
                            }
                        }
                    }
                    else
                    {
                        // Items that are not Use items: touching the equipped slot unequips it,
                        // and touching any weapon equips it. Any other type only redraws and plays
                        // a sound.
                        if ( nowUsingWeaponSlotNum == touch_num ) // 사용중인 무기 슬롯일때
                        {
                            Single.Instance.gameManager.pcNowUsingWeaponID = -1;
                            nowUsingWeaponSlotNum = -1;
                        }
                        else // 사용중인 무기 슬롯 X이면
                        {
                            if ( Single.Instance.gameData.itemData[Single.Instance.gameData.GetItemDataRow( touchItemID )][(int)Define.E_ItemData.ItemType] == (int)Define.E_ItemType.Weapon ) // 무기 아이템 고르면
                            {
                                Single.Instance.gameManager.pcNowUsingWeaponID = touchItemID;
                                nowUsingWeaponSlotNum = touch_num;

                                // In tutorial step 4, equipping hides this finger and hands
                                // pointing over to resourceManager.TutoFingerActive.
                                if (Single.Instance.gameManager.isNowTutorial && Single.Instance.gameManager.tutorialStepNum == 4)
                                {
                                    tutoFinger7.SetActive(false);
                                    Single.Instance.resourceManager.TutoFingerActive();
                                }
                            }
                        }

                        Single.Instance.gameManager.PCModelingRenew();
                        UsingSlotFrameRenew();

                        Single.Instance.soundManager.ChaSoundCall( 18, false );
                    }
                }
            }
        }
    }

    // OnPress 끄기 딜레이
    IEnumerator ObjSelectDelayTrue()
    {
        // After 0.2 s object selection is switched back on and the pending guard is freed.
        yield return new WaitForSeconds( 0.2f );

        Single.Instance.gameManager.isNowObjSelect = true;
        isObjSelectDelayTrueProcessingl = false;

        yield return null;
    }

    /// <summary>
    /// Only SlotTouchCall starts this coroutine, and it returns early while the flag is set, so
    /// only one runs at a time. Slots already in group cool keep their seconds label, and the
    /// others read "GLOBAL\nCOOL".
    /// </summary>
    IEnumerator GlobalCoolDelayTrue()
    {
        for ( int loop = 0; loop < 8; ++loop )
        {
            coolTimeBackObj[loop].SetActive( true );

            if ( !isSlotCoolTime[loop] )
            {
                coolTimeLabel[loop].text = "GLOBAL\nCOOL";
            }
        }

        yield return new WaitForSeconds( 2.0f );

        // After two seconds, overlays stay only on slots still in group cool.
        isUseItemGlobalCool = false;

        for ( int loop = 0; loop < 8; ++loop )
        {
            coolTimeBackObj[loop].SetActive( isSlotCoolTime[loop] );
        }

        yield return null;
    }

    /// <summary>
    /// The inventory slot's ID and count are read before MoveItemDel removes the item. MoveItemDel
    /// is told whether the target quick slot is empty, and QuickSlotItemAdd then merges or swaps.
    /// </summary>
    public void InvenItemToQuickSlot( int inven_slot_num, int quick_slot_num )
    {
        // 인벤 슬롯 아이템
        int inven_slot_item_id = Single.Instance.gameManager.inventoryAction.haveItemID[inven_slot_num];
        int inven_slot_item_num = Single.Instance.gameManager.inventoryAction.haveItemNum[inven_slot_num];

        if ( haveItemID[quick_slot_num] <= 0 ) // 퀵슬롯 아이템 비어있으면
        {
            Single.Instance.gameManager.inventoryAction.MoveItemDel( true );
        }
        else // 아니면
        {
            Single.Instance.gameManager.inventoryAction.MoveItemDel( false );
        }

        QuickSlotItemAdd( quick_slot_num, inven_slot_item_id, inven_slot_item_num );
    }

    // 퀵슬롯 아이템 -> 인벤토리 아이템
    public void QuickSlotItemToInven( int quick_slot_num )
    {
        // Plays a sound that depends on the item type. Types other than Weapon and Use play no
        // sound.
        switch (Single.Instance.gameData.itemData[Single.Instance.gameData.GetItemDataRow( haveItemID[quick_slot_num] )][(int)Define.E_ItemData.ItemType])
        {
            case (int)Define.E_ItemType.Weapon:
                Single.Instance.soundManager.ChaSoundCall(18, false);
                break;
            case (int)Define.E_ItemType.Use:
                Single.Instance.soundManager.ChaSoundCall(19, false);
                break;
        }

        ArrayList addReturnList = new ArrayList();
        addReturnList.Add( haveItemID[quick_slot_num] );
        addReturnList.Add( haveItemNum[quick_slot_num] );

        // A non-empty result is written back to the slot as its ID and count. An empty result
        // clears the slot, its cooldown link and its overlay.
        ArrayList returnList = Single.Instance.gameManager.inventoryAction.ItemAddCall( addReturnList, true );

        if ( returnList.Count > 0 ) // 복귀 검증 통과이면
        {
            haveItemID[quick_slot_num] = (int)returnList[0];
            haveItemNum[quick_slot_num] = (int)returnList[1];
        }
        else
        {
            haveItemID[quick_slot_num] = 0;

            isSlotCoolTime[quick_slot_num] = false;
            slotCoolTimeEffNum[quick_slot_num] = -1;

            coolTimeBackObj[quick_slot_num].SetActive( false );

            haveItemNum[quick_slot_num] = 0;
        }

        QuickSlotItemSave();
        QuickSlotUIRenew();

        HaveItemTypeRenew();
    }

    /// <summary>
    /// Handles three cases. An empty slot simply takes the item. The same item merges up to the
    /// Variance4 cap and pushes the excess into the inventory: 15 held plus 10 added with a cap of
    /// 20 gives 20, and 5 go back. A different item bumps the old one into the inventory.
    /// </summary>
    public void QuickSlotItemAdd( int quick_slot_num, int item_id, int item_num )
    {
        if ( haveItemID[quick_slot_num] > 0 ) // 비워진 공간이 아니면
        {
            ArrayList returnList = new ArrayList();

            if ( haveItemID[quick_slot_num] == item_id ) // 슬롯중에 동일아이템 있을경우
            {
                int resultItemNum = item_num + haveItemNum[quick_slot_num]; // 교환하려는 전체개수의 합
                int maxItemNum = Single.Instance.gameData.itemData[Single.Instance.gameData.GetItemDataRow( haveItemID[quick_slot_num] )][(int)Define.E_ItemData.Variance4]; // 아이템 1개당 최대 개수

                if ( resultItemNum > maxItemNum ) // 합계수 > 최대치
                {
                    item_num = maxItemNum;

                    returnList.Add( item_id );
                    returnList.Add( resultItemNum - maxItemNum );

                    Single.Instance.gameManager.inventoryAction.ItemAddCall( returnList, true ); // 남은분 강제로 넣기
                }
                else // 합계수 <= 최대치
                {
                    item_num = resultItemNum;
                    Single.Instance.gameManager.inventoryAction.InventoryUIRenew();
                }
            }
            else // 튕겨나온 아이템 넣기
            {
                returnList.Add( haveItemID[quick_slot_num] );
                returnList.Add( haveItemNum[quick_slot_num] );

                Single.Instance.gameManager.inventoryAction.ItemAddCall( returnList, true );
            }
        }

        // The slot is written first and then re-registered, because the new item may belong to a
        // different cooldown group.
        haveItemID[quick_slot_num] = item_id;
        haveItemNum[quick_slot_num] = item_num;

        CoolTimeItemRegistrationCheck( quick_slot_num );

        QuickSlotItemSave();
        QuickSlotUIRenew();

        HaveItemTypeRenew();

        switch (Single.Instance.gameData.itemData[Single.Instance.gameData.GetItemDataRow( item_id )][(int)Define.E_ItemData.ItemType])
        {
            case (int)Define.E_ItemType.Weapon:
                Single.Instance.soundManager.ChaSoundCall(18, false);
                break;
            case (int)Define.E_ItemType.Use:
                Single.Instance.soundManager.ChaSoundCall(19, false);
                break;
        }
    }

    /// <summary>
    /// Builds strings such as "1001,0,0,0,0,0,0,0". Seven entries are written with trailing commas
    /// and the eighth is appended alone. A null starting string concatenates as empty.
    /// </summary>
    public void QuickSlotItemSave()
    {
        string idStr = null;
        string numStr = null;

        for ( int loop = 0; loop < 7; ++loop )
        {
            idStr = idStr + haveItemID[loop].ToString() + ",";
            numStr = numStr + haveItemNum[loop].ToString() + ",";
        }

        idStr += haveItemID[7].ToString();
        numStr += haveItemNum[7].ToString();

        SPrefs.SetString( "QuickSlotHaveItemID", idStr );
        SPrefs.SetString( "QuickSlotHaveItemNum", numStr );
    }

    /// <summary>
    /// Adds up the counts of every slot that holds item_id, and returns 0 when none does.
    /// </summary>
    public int GetHaveItemNum( int item_id )
    {
        int count = 0;

        for ( int loop = 0; loop < 8; ++loop )
        {
            if ( haveItemID[loop] == item_id )
            {
                count += haveItemNum[loop];
            }
        }

        return count;
    }

    /// <summary>
    /// Lights the touched slot's frame for 0.1 s as use feedback.
    /// </summary>
    IEnumerator UseItemUse( int touch_slot )
    {
        quickSlotSelectFrameSprite[touch_slot].gameObject.SetActive( true );
        yield return new WaitForSeconds( 0.1f );
        quickSlotSelectFrameSprite[touch_slot].gameObject.SetActive( false );

        yield return null;
    }

    // 쿨타임 아이템 등록 체크
    void CoolTimeItemRegistrationCheck( int slot_num )
    {
        if ( haveItemID[slot_num] <= 0 )
        {
            return;
        }

        // Example: group ID 103 maps to group 3 and 100 maps to 0. A group ID of 150 gives 50 and
        // 99 gives -1, and both are rejected.
        int cool_time_num = Single.Instance.gameData.itemData[Single.Instance.gameData.GetItemDataRow( haveItemID[slot_num] )][(int)Define.E_ItemData.ItemGroupID] - 100;

        // coolTimeEffNum has 50 entries (0 to 49), so the index must stay below 50 for the lookup
        // on the next lines.
        if ( 0 <= cool_time_num && cool_time_num < 50 )
        {
            slotCoolTimeEffNum[slot_num] = cool_time_num;

            // An item dropped into a slot whose group is still cooling shows the remaining seconds
            // at once. When the group has no time left, the slot's cool flag is left unchanged
            // here.
            if ( coolTimeEffNum[slotCoolTimeEffNum[slot_num]] > 0 ) // 해당 슬롯 쿨타임 갱신
            {
                isSlotCoolTime[slot_num] = true;
                coolTimeBackObj[slot_num].SetActive( true );
                coolTimeLabel[slot_num].text = coolTimeEffNum[cool_time_num].ToString();
            }
        }
        else
        {
            slotCoolTimeEffNum[slot_num] = -1;
            isSlotCoolTime[slot_num] = false;
            slotCoolTimeEffNum[slot_num] = -1;
            coolTimeBackObj[slot_num].SetActive( false );
        }
    }

    // 아이템 쿨타임 증가
    void CooltimeAdd( int item_id )
    {
        // Each of commander flags 2 and 3 cuts the added time by 10 %. With a Variance7 of 30,
        // both flags add 30 - (int)(30 * 0.2) = 24 seconds and one flag adds 27.
        float rate = 0.0f;

        if ( Single.Instance.gameManager.isHaveCommanderTop[2] )
        { // 퀵슬롯 마스터 0.1
            rate += 0.10f;
        }

        if (Single.Instance.gameManager.isHaveCommanderTop[3])
        { // 전방주시자 0.1
            rate += 0.10f;
        }

        int cool_time_num = Single.Instance.gameData.itemData[Single.Instance.gameData.GetItemDataRow( item_id )][(int)Define.E_ItemData.ItemGroupID] - 100;

        if ( 0 <= cool_time_num && cool_time_num < 50 )
        {
            int cool_time = Single.Instance.gameData.itemData[Single.Instance.gameData.GetItemDataRow( item_id )][(int)Define.E_ItemData.Variance7];

            // The result is added onto any seconds the group still has, rather than replacing
            // them.
            coolTimeEffNum[cool_time_num] += cool_time - (int)(cool_time * rate );

            // A countdown that is already running picks up the new seconds itself, so no second
            // coroutine is started.
            if ( Coru_UseItemCoolTimeRun == null ) // 쿨 갱신 코루틴이 꺼져있으면
            {
                Coru_UseItemCoolTimeRun = UseItemCoolTimeRun();
                StartCoroutine( Coru_UseItemCoolTimeRun );
            }
            else // 쿨 갱신 코루틴이 켜져있으면
            {
                
            }
        }
    }

    // 아이템 사용시 그룹별 쿨타임 추가
    IEnumerator UseItemCoolTimeRun()
    {
        // Each second every positive group loses one and the overlays are redrawn. The loop ends
        // once no group is left above zero after a tick, and it clears its handle so the next
        // CooltimeAdd restarts it. Example: a group at 2 becomes 1 and the loop continues, then
        // reaches 0 and the loop stops.
        bool is_go = true;

        while ( is_go )
        {
            yield return new WaitForSeconds( 1.0f );

            bool is_cool = false;

            for ( int loop = 0; loop < 50; ++loop )
            {
                if ( coolTimeEffNum[loop] > 0 )
                {
                    coolTimeEffNum[loop] -= 1;

                    if ( coolTimeEffNum[loop] > 0 )
                    {
                        is_cool = true;
                    }
                }
            }

            CoolTimeUiRenew();

            is_go = is_cool;
        }

        Coru_UseItemCoolTimeRun = null;

        yield return null;
    }

    // 아이템 쿨타임 UI 갱신
    void CoolTimeUiRenew()
    {
        // Outside the global cool, each slot's overlay and cool flag are cleared first. During the
        // global cool the overlays stay up, but labels of still-cooling groups switch to their
        // seconds. Slots with a zero count are never marked as cooling here.
        for ( int loop = 0; loop < 8; ++loop )
        {
            if ( !isUseItemGlobalCool )
            {
                coolTimeBackObj[loop].SetActive( false );
                isSlotCoolTime[loop] = false;
            }

            if ( slotCoolTimeEffNum[loop] > -1 && haveItemNum[loop] > 0 && coolTimeEffNum[slotCoolTimeEffNum[loop]] > 0 ) // 등록된 슬롯이고, 아이템 갯수도 있고, 쿨도 남아있으면
            {
                coolTimeBackObj[loop].SetActive( true );
                coolTimeLabel[loop].text = coolTimeEffNum[slotCoolTimeEffNum[loop]].ToString();
                isSlotCoolTime[loop] = true;
            }
        }
    }

    /// <summary>
    /// Refreshes the slot categories, then restarts the buff loop after stopping any earlier one,
    /// so only one loop runs at a time.
    /// </summary>
    public void AutoBattleStart()
    {
        Debug.Log( "자 동 전 투 시 작" );

        HaveItemTypeRenew();

        isNowAutoBattle = true;

        if ( Coru_BuffAutoCheck != null )
        {
            StopCoroutine( Coru_BuffAutoCheck );
            Coru_BuffAutoCheck = null;
        }

        Coru_BuffAutoCheck = BuffAutoCheck();
        StartCoroutine( Coru_BuffAutoCheck );
    }

    public void AutoBattleStop()
    {
        // Only the ten-second loop is stopped. A buff or boost burst already in progress runs to
        // its end.
        isNowAutoBattle = false;

        if ( Coru_BuffAutoCheck != null )
        {
            StopCoroutine( Coru_BuffAutoCheck );
            Coru_BuffAutoCheck = null;
        }
    }

    /// <summary>
    /// Sorts Use items into categories by ID range. For example, 1015 falls in category 2, and 1033
    /// to 1036 fall in no range. Empty slots, non-Use items and unmatched IDs get -1, while Start's
    /// fresh array holds 0; neither value matches the 1–4 checks.
    /// </summary>
    void HaveItemTypeRenew()
    {
        for ( int loop = 0; loop < 8; ++loop )
        {
            int hid = haveItemID[loop];

            if ( hid > 0 )
            {
                if ( Single.Instance.gameData.itemData[Single.Instance.gameData.GetItemDataRow( hid )][(int)Define.E_ItemData.ItemType] == (int)Define.E_ItemType.Use ) // 사용 아이템이면
                {
                    if ( 1001 <= hid && hid < 1013 ) // 첫번때는 그룹의 힐
                    {
                        haveItemType[loop] = 1;
                    }
                    else if ( 1013 <= hid && hid < 1021 ) // 두번째 그룹은 방어막
                    {
                        haveItemType[loop] = 2;
                    }
                    else if ( 1021 <= hid && hid < 1033 ) // 세번째 그룹은 부스트
                    {
                        haveItemType[loop] = 3;
                    }
                    else if ( 1037 <= hid && hid < 1049 ) // 네번째 그룹은 버프
                    {
                        haveItemType[loop] = 4;
                    }
                    else // 나머지 id는 제외
                    {
                        haveItemType[loop] = -1;
                    }
                }
                else // 사용 아이템 자체가 아닌고어
                {
                    haveItemType[loop] = -1;
                }
            }
            else
            {
                haveItemType[loop] = -1;
            }
        }
    }

    /// <summary>
    /// Uses the first heal slot, in slot order, that is not cooling. If none is ready it falls
    /// through to a shield.
    /// </summary>
    public void AutoBattle_HealCall()
    {
        if (isUseItemGlobalCool)
        {
            return;
        }

        if ( Single.Instance.defense_BattleManager.isNowBattleEnd ) // 배틀 종료 상태면 호출 X
        {
            return;
        }

        for ( int loop = 0; loop < 8; ++loop ) // 힐포션이 있으면 사용
        {
            if ( haveItemType[loop] == 1 )
            {
                if ( !isSlotCoolTime[loop] ) // 해당슬롯 쿨 아니면
                {
                    SlotTouchCall( loop, true );
                    return;
                }
            }
        }

        AutoBattle_ShieldCall();
    }

    /// <summary>
    /// Like the heal call, this needs no auto-battle flag. It uses the first shield slot that is
    /// not cooling.
    /// </summary>
    public void AutoBattle_ShieldCall()
    {
        if (isUseItemGlobalCool)
        {
            return;
        }

        if ( Single.Instance.defense_BattleManager.isNowBattleEnd ) // 배틀 종료 상태면 호출 X
        {
            return;
        }

        for ( int loop = 0; loop < 8; ++loop ) // 방어막이 있으면 사용
        {
            if ( haveItemType[loop] == 2 )
            {
                if ( !isSlotCoolTime[loop] ) // 해당슬롯 쿨 아니면
                {
                    SlotTouchCall( loop, true );
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Starts a buff burst unless one is already running. The burst clears the handle when it ends,
    /// so calls made during a burst are ignored.
    /// </summary>
    public void AutoBattle_BuffCall()
    {
        if ( Coru_AutoBattle_BuffUse != null )
        {
            return;
        }

        Coru_AutoBattle_BuffUse = AutoBattle_BuffUse();
        StartCoroutine( Coru_AutoBattle_BuffUse );
    }

    /// <summary>
    /// Unlike the buff call, this also needs auto battle to be on.
    /// </summary>
    public void AutoBattle_BoostCall()
    {
        if ( !isNowAutoBattle )
        {
            return;
        }

        if ( Coru_AutoBattle_BoostUse != null )
        {
            return;
        }

        Coru_AutoBattle_BoostUse = AutoBattle_BoostUse();
        StartCoroutine( Coru_AutoBattle_BoostUse );
    }

    /// <summary>
    /// Makes up to three passes, and each pass touches at most the first buff slot that is not
    /// cooling. Once a use has set the global cool, the later passes return at SlotTouchCall's
    /// check. The 2.5 s wait keeps the handle set; if the battle has ended, the handle is cleared
    /// at once.
    /// </summary>
    IEnumerator AutoBattle_BuffUse()
    {
        if ( !Single.Instance.defense_BattleManager.isNowBattleEnd ) // 배틀 종료 상태면 호출 X
        {
            for ( int loop_num = 0; loop_num < 3; ++loop_num )
            {
                for ( int loop = 0; loop < 8; ++loop ) // 버프가 있으면 사용
                {
                    if ( haveItemType[loop] == 4 )
                    {
                        if ( !isSlotCoolTime[loop] ) // 해당슬롯 쿨 아니면
                        {
                            SlotTouchCall( loop, true );
                            break;
                        }
                    }
                }
            }

            yield return new WaitForSeconds( 2.5f );
        }

        Coru_AutoBattle_BuffUse = null;

        yield return null;
    }

    /// <summary>
    /// Boost version of the buff burst, with the same three passes, the same stop at the first slot
    /// per pass and the same 2.5 s hold.
    /// </summary>
    IEnumerator AutoBattle_BoostUse()
    {
        if ( !Single.Instance.defense_BattleManager.isNowBattleEnd ) // 배틀 종료 상태면 호출 X
        {
            for ( int loop_num = 0; loop_num < 3; ++loop_num )
            {
                for ( int loop = 0; loop < 8; ++loop ) // 부스트가 있으면 사용
                {
                    if ( haveItemType[loop] == 3 )
                    {
                        if ( !isSlotCoolTime[loop] ) // 해당슬롯 쿨 아니면
                        {
                            SlotTouchCall( loop, true );
                            break;
                        }
                    }
                }
            }

            yield return new WaitForSeconds( 2.5f );
        }

        Coru_AutoBattle_BoostUse = null;

        yield return null;
    }

    /// <summary>
    /// Asks for a buff burst at once and then every 10 s. isNowAutoBattle is checked only after
    /// each wait, so a stop can take up to 10 s to end the loop unless AutoBattleStop stops it
    /// directly.
    /// </summary>
    IEnumerator BuffAutoCheck()
    {
        bool is_go = true;

        while ( is_go )
        {
            AutoBattle_BuffCall();

            yield return new WaitForSeconds( 10.0f );

            is_go = isNowAutoBattle;
        }

        Coru_BuffAutoCheck = null;

        yield return null;
    }

    public void ScrollViewResetCall()
    {
        StartCoroutine( ScrollViewReset() );
    }

    IEnumerator ScrollViewReset()
    {
        // Hides the scroll view for 0.5 s and then shows it again.
        scrollViewObj.SetActive( false );

        yield return new WaitForSeconds( 0.5f );

        scrollViewObj.SetActive( true );

        yield return null;
    }

    /// <summary>
    /// Keeps only the weapon slots and clears the ID and count of every other item. It stops the
    /// countdown and zeros all groups, so CoolTimeUiRenew then removes the overlays unless the
    /// global cool is on. nowUsingWeaponSlotNum is left as it is.
    /// </summary>
    public void Reincarnation()
    {
        for ( int loop = 0; loop < 8; ++loop )
        {
            if ( haveItemID[loop] > 0 )
            {
                if ( Single.Instance.gameData.itemData[Single.Instance.gameData.GetItemDataRow( haveItemID[loop] )][(int)Define.E_ItemData.ItemType] != (int)Define.E_ItemType.Weapon ) // 무기가 아니면
                {
                    haveItemID[loop] = 0;
                    haveItemNum[loop] = 0;
                }
            }
        }

        if ( Coru_UseItemCoolTimeRun != null )
        {
            StopCoroutine( Coru_UseItemCoolTimeRun );
            Coru_UseItemCoolTimeRun = null;
        }
        for ( int loop = 0; loop < 50; ++loop )
        {
            coolTimeEffNum[loop] = 0;
        }

        QuickSlotItemSave();
        QuickSlotUIRenew();
        CoolTimeUiRenew();
    }

    public void CoolTimeIni()
    {
        // Zeros every group without stopping the countdown or touching the overlays. A running
        // countdown then finds nothing left at its next tick and ends.
        for ( int loop = 0; loop < 50; ++loop )
        {
            coolTimeEffNum[loop] = 0;
        }
    }

    /// <summary>
    /// Points at a slot holding item ID 1. With no break in the search, the last matching slot
    /// wins. The slot x positions are fixed values roughly 69 units apart.
    /// </summary>
    public void TutoFingerCall_0()
    {
        int pointNum = -1;

        for (int loop = 0; loop < 8; ++loop)
        {
            if (haveItemID[loop] == 1)
            {
                pointNum = loop;
            }
        }

        if (pointNum > -1)
        {
            tutoFinger7.SetActive(true);

            float slotX = 0.0f;

            switch ( pointNum )
            {
                case 0:
                    slotX = -107.0f;
                    break;
                case 1:
                    slotX = -38.0f;
                    break;
                case 2:
                    slotX = 31.0f;
                    break;
                case 3:
                    slotX = 100.0f;
                    break;
                case 4:
                    slotX = 170.0f;
                    break;
                case 5:
                    slotX = 239.0f;
                    break;
                case 6:
                    slotX = 307.0f;
                    break;
                case 7:
                    slotX = 377.0f;
                    break;
            }

            tutoFinger7.transform.localPosition = new Vector3(slotX, -6.0f, 0.0f);
        }
    }

    /// <summary>
    /// Points at the first slot holding item 1001, slightly lower than the other finger calls.
    /// </summary>
    public void TutoFingerCall_1() // 체력 포션뿐일때
    {
        int pointNum = -1;

        for ( int loop = 0; loop < 8; ++loop )
        {
            if ( haveItemID[loop] == 1001 )
            {
                pointNum = loop;
                break;
            }
        }

        if ( pointNum > -1 )
        {
            tutoFinger7.SetActive(true);

            float slotX = 0.0f;

            switch ( pointNum )
            {
                case 0:
                    slotX = -107.0f;
                    break;
                case 1:
                    slotX = -38.0f;
                    break;
                case 2:
                    slotX = 31.0f;
                    break;
                case 3:
                    slotX = 100.0f;
                    break;
                case 4:
                    slotX = 170.0f;
                    break;
                case 5:
                    slotX = 239.0f;
                    break;
                case 6:
                    slotX = 307.0f;
                    break;
                case 7:
                    slotX = 377.0f;
                    break;
            }

            tutoFinger7.transform.localPosition = new Vector3(slotX, -20.0f, 0.0f);
        }
    }

    /// <summary>
    /// Points at the first empty slot and hides the finger again after 1 s.
    /// </summary>
    public void TutoFignerCall_2() // 체력포션 제거된 손가락
    {
        int pointNum = -1;

        for ( int loop = 0; loop < 8; ++loop )
        {
            if ( haveItemID[loop] == 0 )
            {
                pointNum = loop;
                break;
            }
        }

        if ( pointNum > -1 )
        {
            tutoFinger7.SetActive(true);

            float slotX = 0.0f;

            switch ( pointNum )
            {
                case 0:
                    slotX = -107.0f;
                    break;
                case 1:
                    slotX = -38.0f;
                    break;
                case 2:
                    slotX = 31.0f;
                    break;
                case 3:
                    slotX = 100.0f;
                    break;
                case 4:
                    slotX = 170.0f;
                    break;
                case 5:
                    slotX = 239.0f;
                    break;
                case 6:
                    slotX = 307.0f;
                    break;
                case 7:
                    slotX = 377.0f;
                    break;
            }

            tutoFinger7.transform.localPosition = new Vector3(slotX, -6.0f, 0.0f);

            StartCoroutine( TutoFingerDelayFalse() );
        }
    }

    /// <summary>
    /// Hides the tutorial finger after one second.
    /// </summary>
    IEnumerator TutoFingerDelayFalse()
    {
        yield return new WaitForSeconds( 1.0f );

        tutoFinger7.gameObject.SetActive( false );
    }

    /// <summary>
    /// Adds 20 of item 1001 to the first slot that already holds it, or else puts 20 into the first
    /// empty slot. If neither slot exists nothing is added or saved, but the UI and the categories
    /// are refreshed in every case.
    /// </summary>
    public void GetFirstScroll()
    {
        int plusNum = -1;

        for ( int loop = 0; loop < 8; ++loop )
        {
            if ( haveItemID[loop] == 1001 )
            {
                plusNum = loop;
                break;
            }
        }

        if ( plusNum > -1 )
        {
            haveItemNum[plusNum] += 20;

            QuickSlotItemSave();
        }
        else
        {
            int emptyNum = -1;

            for ( int loop = 0; loop < 8; ++loop )
            {
                if ( haveItemID[loop] == 0 )
                {
                    emptyNum = loop;
                    break;
                }
            }

            if ( emptyNum > -1 )
            {
                haveItemID[emptyNum] = 1001;
                haveItemNum[emptyNum] = 20;

                QuickSlotItemSave();
            }
        }

        QuickSlotUIRenew();

        HaveItemTypeRenew();
    }
}
