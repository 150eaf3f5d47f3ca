/*
 * Drives the player character: setup, NavMesh walking to points, objects, resource nodes and
 * treasure boxes, crafting, gathering, scroll skills, speech bubbles and auto-battle box pickup.
 * MeSetup must run first, because it creates the talk UI, the Animation component and the
 * NavMeshAgent that every other method uses. Each Move entry sets a destination and at most one of
 * three isMoveTo flags, then starts HoldPosCheck. HoldPosCheck polls the distance and, on arrival,
 * runs the action the flags select: an object interaction, the ResourceAttack loop or a box
 * pickup. Coroutine handles are kept in Coru_ fields so a new action can stop the old one, and
 * isNowSkill blocks new moves while a skill plays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Every side effect goes through the Single.Instance managers, the gameData and textData tables,
/// and soundManager.
/// </summary>
public class PCAction : MonoBehaviour {
	public enum ResourceType {
		stone, copper, iron, mithril, tree_standard, tree_vine
	};
	public GameObject[] myFace = new GameObject [ 18 ];
	public string myName;
    public int myGender;
    public UnitBaseInfo unitBase;
    public Animation myAnimation;
    public AnimationClip[] animations;
    /// <summary>
    /// Index into animations of the last clip that AniChange crossfaded to; it is -1 after MeSetup,
    /// and AniChange(-1) leaves it unchanged.
    /// </summary>
    private int nowAniClipNum;
    public Transform tr;
    public NavMeshAgent nvAgent;
    public GameObject myShadow;
    public int myFaceMaxNum;

    private UI_Talk ui_Talk;
    private GameObject talkFrameSprite;
    private UILabel talkFrameLabel;
    private UILabel talkFrameNameLabel;
    private bool isNowFrameTalking;
    IEnumerator Coru_FrameTalking;
    private int meaninglessTalkcount;

    /// <summary>
    /// True from a Move entry until arrival or MoveStop; SkillEnd reads it to choose between the
    /// walk clip and the idle clip.
    /// </summary>
    private bool isNowMove;

    /// <summary>
    /// Point that HoldPosCheck measures against; each Move entry sets it to the same point as the
    /// agent destination.
    /// </summary>
    private Vector3 myHoldPos;
	IEnumerator Coru_HoldPosCheck;
	/// <summary>
	/// The three isMoveTo flags choose the arrival action. A Move entry sets at most one of them,
	/// and MoveToLand and MoveStop clear all three.
	/// </summary>
	public bool isMoveToHoldObj;
    public bool isMoveToResourceObj;
    public bool isMoveToTreasureBox;
    /// <summary>
    /// Set by MoveToObj and read on arrival: the type picks the manager call, and the number is
    /// passed to the door, stand and HoldObjCall handlers.
    /// </summary>
    private int moveObjType;
    private int moveObjNum;

    /// <summary>
    /// Used both as the playback speed of the attack clips and as the divisor of their length when
    /// timing swings; MeSetup sets it to 1.5.
    /// </summary>
    private float attackSpeed;
    /// <summary>
    /// Row of gameData.resourceGetData used by ResourceItemToInven; MoveToResourceObj chooses it
    /// from the tool type and the node type, and it is -1 until then.
    /// </summary>
    private int nowGetResourceType;
    private int nowUseToolType;
    private int nowHitResourceType;
    private ResourAction myTargetResourceAction;
    IEnumerator Coru_ResourceAttack;
    public GameObject myHitEff;

    /// <summary>
    /// Items still to make; ItemMaking counts it down, and a skill roll can add one back.
    /// </summary>
    private int makeItemNum;
    private int makeItemID;
    /// <summary>
    /// Number of 0.05 s ticks one item takes, after skill reductions.
    /// </summary>
    private int makeItemMakeCount;
    IEnumerator Coru_ItemMaking;
    IEnumerator Coru_MakingAction;

    /// <summary>
    /// Passed to TalkEvent_OnceStart when an arrival at object type 200 or 201 opens a talk.
    /// </summary>
    public int[] nowOnceTalkingModelData;
    public string nowOnceTalkingName;
    /// <summary>
    /// True while a skill coroutine runs; every Move entry returns early and BoxCheck waits while
    /// it is set, and on arrival HoldPosCheck keeps the current clip instead of switching to idle.
    /// </summary>
    public bool isNowSkill;

    private TreasureBoxAction nowTargetBoxAction;
    IEnumerator Coru_BoxCheck;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Resets flags and coroutine handles, then builds every component the rest of the class relies
    /// on, so call it once before any move, skill or crafting call. Inside a battle scene with auto
    /// battle already on, it also starts box checking.
    /// </summary>
    public void MeSetup() {
        isNowSkill = false;
        attackSpeed = 1.5f;

        isNowMove = false;
        isMoveToHoldObj = false;
        isMoveToResourceObj = false;
        isMoveToTreasureBox = false;
        nowGetResourceType = -1;
        nowUseToolType = -1;
        nowHitResourceType = -1;
        myTargetResourceAction = null;
        nowTargetBoxAction = null;
        Coru_ResourceAttack = null;
        // The hit effect is created only when none is assigned; it is parented to this character
        // so it follows it, and every swing reuses it.
        if( myHitEff == null ) {
            myHitEff = Instantiate( Single.Instance.gameManager.pcResourceHitObj, new Vector3( 500, 500, 500 ), Quaternion.identity );
            myHitEff.transform.parent = gameObject.transform;
        }
        myHitEff.AddComponent<DontDestroy>();

        Coru_ItemMaking = null;

        //UI
        GameObject talkFrameObj = Instantiate( Single.Instance.gameManager.pcTalkFrameOrg, gameObject.transform );
        // The frame is instantiated under this object, so Unity gives it the (Clone) suffix. The
        // Find paths below depend on the prefab being named UI_TalkFrame_PC and having Sprite,
        // Sprite/Label and Name_Label children.
        ui_Talk = talkFrameObj.GetComponent<UI_Talk>();
        // Places the bubble one unit above the character's origin.
        talkFrameObj.transform.localPosition = new Vector3( 0, 1, 0 );
        talkFrameSprite = gameObject.transform.Find( "UI_TalkFrame_PC(Clone)/Sprite" ).gameObject;
        talkFrameLabel = gameObject.transform.Find( "UI_TalkFrame_PC(Clone)/Sprite" + "/" + "Label" ).gameObject.GetComponent<UILabel>();
        talkFrameNameLabel = gameObject.transform.Find( "UI_TalkFrame_PC(Clone)/Name_Label" ).gameObject.GetComponent<UILabel>();
        // The bubble starts hidden and FrameTalking shows it for 2.5 s at a time, while the yellow
        // name label stays visible.
        talkFrameSprite.SetActive( false );
        talkFrameNameLabel.text = myName;
        talkFrameNameLabel.color = Color.yellow;
        unitBase = GetComponent<UnitBaseInfo>();
        // Animation and NavMeshAgent are added at runtime here; nothing else in the class creates
        // them.
        myAnimation = this.gameObject.AddComponent< Animation >();
        tr = GetComponent<Transform>();
        nvAgent = gameObject.AddComponent<NavMeshAgent>();
        // With the first worker flag set, the agent starts at the same fast settings PCMoveSpeedUp
        // applies (speed 5, angular speed 1600, acceleration 20); otherwise it uses 3.5, 1000 and
        // 10.
        if( Single.Instance.gameManager.isHaveWorkerTop[ 0 ] ) {
            nvAgent.speed = 5;
            nvAgent.angularSpeed = 1600;
            nvAgent.acceleration = 20;
        } else {
            nvAgent.speed = 3.5f;
            nvAgent.angularSpeed = 1000;
            nvAgent.acceleration = 10;
        }
        // Each clip is registered under its own name, and AniChange looks the name up through
        // animations[num], so an index into animations is an index into gameManager.npcAniClips.
        for( int i = 0; i < Single.Instance.gameManager.npcAniClips.Length; i++ ) {
            myAnimation.AddClip( Single.Instance.gameManager.npcAniClips[ i ], Single.Instance.gameManager.npcAniClips[ i ].name );
        }
        animations = Single.Instance.gameManager.npcAniClips;
        nowAniClipNum = -1;
        // Only in a scene that has a battle UI manager: if auto battle is already on, the talk
        // UI's auto flag is set and the box check loop starts.
        if( Single.Instance.defense_BattleUIManager != null ) {
            if( Single.Instance.defense_BattleUIManager.isNowAutoBattleOn ) {
                ui_Talk.isnowAuto = true;
                AutoBattleOnOff( true );
            }
        }
    }

    /// <summary>
    /// Applies the fast movement settings to the agent that MeSetup created.
    /// </summary>
    public void PCMoveSpeedUp() {
        nvAgent.speed = 5;
        nvAgent.angularSpeed = 1600;
        nvAgent.acceleration = 20;
    }

    //>>>>>>> 이동 :: 시작
    public void MoveStop() {        
        // Cancels every action: clears the arrival flags, stops gathering and crafting, drops the
        // resource target, halts the agent, stops the character sound, returns to clip 0 and stops
        // the arrival poll. In scene 1 it also resets the town once-talk state with -1.
        if( Single.Instance.gameManager.nowSceneNum == 1 ) { Single.Instance.townManager.OnceTalkChange( -1 ); }
        else {}
        isMoveToHoldObj = false;
        isMoveToResourceObj = false;
        isMoveToTreasureBox = false;
        ResourceAttackStop();
        ItemMakingStop();
        myTargetResourceAction = null;
        // Making the current position the destination halts the agent while keeping it enabled for
        // later Move entries.
        nvAgent.destination = tr.position;
        isNowMove = false;
        Single.Instance.soundManager.ChaSoundStop();
        AniChange(0, 0.2f);
        if( Coru_HoldPosCheck != null ) { StopCoroutine( Coru_HoldPosCheck ); Coru_HoldPosCheck = null; }
    }

    /// <summary>
    /// Walks to a ground point with no arrival action: all three flags are cleared, so HoldPosCheck
    /// only ends the walk once within 2 units. The call is ignored while a skill plays.
    /// </summary>
    public void MoveToLand( Vector3 go_pos ) {
        if( isNowSkill ) { return; }
        if ( Single.Instance.gameManager.nowSceneNum == 1 ) { Single.Instance.townManager.OnceTalkChange( -1 ); }
        else { }
        isMoveToHoldObj = false;
        isMoveToResourceObj = false;
        isMoveToTreasureBox = false;
        ResourceAttackStop();
        ItemMakingStop();
        myTargetResourceAction = null;
        nvAgent.destination = go_pos;
        isNowMove = true;
        myHoldPos = go_pos;
        AniChange(2, 0.2f);
        // Any earlier poll is stopped first, so only one HoldPosCheck compares against myHoldPos
        // at a time.
        if( Coru_HoldPosCheck != null ) { StopCoroutine( Coru_HoldPosCheck ); Coru_HoldPosCheck = null; }
        Coru_HoldPosCheck = HoldPosCheck();
        StartCoroutine( Coru_HoldPosCheck );
    }

    //건물, 재료, npc
    public void MoveToObj( int obj_type, int obj_num, Vector3 go_pos ) {
        // Walks to an interactable object and records obj_type and obj_num for the arrival
        // dispatch in HoldPosCheck. Unlike the other entries, it does not call OnceTalkChange(-1).
        if( isNowSkill ) { return; }
        isMoveToHoldObj = true;
        isMoveToResourceObj = false;
        isMoveToTreasureBox = false;
        ResourceAttackStop();
        ItemMakingStop();
        myTargetResourceAction = null;
        moveObjType = obj_type;
        moveObjNum = obj_num;
        myHoldPos = go_pos;
        nvAgent.destination = go_pos;
        isNowMove = true;
        AniChange(2, 0.2f);
        if( Coru_HoldPosCheck != null ) { StopCoroutine( Coru_HoldPosCheck ); Coru_HoldPosCheck = null; }
        Coru_HoldPosCheck = HoldPosCheck();
        StartCoroutine( Coru_HoldPosCheck );
    }

    /// <summary>
    /// Walks to the box's transform position and remembers the box for TreasureBoxGet; BoxCheck
    /// calls this during auto battle. It stops gathering but does not call ItemMakingStop.
    /// </summary>
    public void MoveToTreasureBox( TreasureBoxAction getBox ) {
        if( isNowSkill ) { return; }
        if( Single.Instance.gameManager.nowSceneNum == 1 ) { Single.Instance.townManager.OnceTalkChange( -1 ); }
        else {}
        nowTargetBoxAction = getBox;
        isMoveToHoldObj = false;
        isMoveToResourceObj = false;
        isMoveToTreasureBox = true;
        ResourceAttackStop();
        Vector3 go_pos = getBox.myTr.position;
        nvAgent.destination = go_pos;
        isNowMove = true;
        myHoldPos = go_pos;
        AniChange(2, 0.2f);
        if( Coru_HoldPosCheck != null ) { StopCoroutine( Coru_HoldPosCheck ); Coru_HoldPosCheck = null; }
        Coru_HoldPosCheck = HoldPosCheck();
        StartCoroutine( Coru_HoldPosCheck );
    }

	/// <summary>
	/// Chooses the tool and the yield row for a resource node, then walks to it. Some tool and node
	/// pairs are refused with a brief message before any movement; that path stops gathering but
	/// does not stop a walk or poll already under way.
	/// </summary>
	public void MoveToResourceObj( ResourAction targetResourceAction ) {
        if( isNowSkill ) { return; }
        nowHitResourceType = (int)targetResourceAction.myResourceType;
        // Node types below 6 need a weapon in the active quick slot; without one, a message is
        // shown and the method returns before moving.
        if( nowHitResourceType < 6 ) {    //채광 재료
            if( Single.Instance.gameManager.ui_quickSlot.nowUsingWeaponSlotNum < 0 ) {
                Single.Instance.gameManager.BrieflyMessageCall( 53, 54 );
                return;
            } else {
                // The tool type is column 3 of the item data row of the item in the active weapon
                // slot (a graded ID's row is its first three digits).
                int tool_id = Single.Instance.gameManager.ui_quickSlot.haveItemID[ Single.Instance.gameManager.ui_quickSlot.nowUsingWeaponSlotNum ];
                nowUseToolType = Single.Instance.gameData.itemData[ Single.Instance.gameData.GetItemDataRow( tool_id ) ][ 3 ];
            }
        } else {    //벌목 재료
            // Nodes of type 6 and above always use tool type 0, whatever is equipped.
            nowUseToolType = 0;
        }

        // 사용 도구에 따른 결과물 정하기

            switch ( nowUseToolType ) {
            // Tool type 0 maps node types 6 to 12 onto yield rows 16 to 22 (row = node + 10, so
            // node 8 gives row 18). For any tool, a node type without a case leaves
            // nowGetResourceType at its previous value.
            case 0: //곡괭이
                switch( nowHitResourceType ) {
                case 6:
                    nowGetResourceType = 16;
                    break;
                case 7:
                    nowGetResourceType = 17;
                    break;
                case 8:
                    nowGetResourceType = 18;
                    break;
                case 9:
                    nowGetResourceType = 19;
                    break;
                case 10:
                    nowGetResourceType = 20;
                    break;
                case 11:
                    nowGetResourceType = 21;
                    break;
                case 12:
                    nowGetResourceType = 22;
                    break;
                }
            break;
            // Tool type 1 uses the node type itself as the row, so node 3 gives row 3.
            case 1: //도끼
                switch( nowHitResourceType ) {
                case 0:
                    nowGetResourceType = 0;
                    break;
                case 1:
                    nowGetResourceType = 1;
                    break;
                case 2:
                    nowGetResourceType = 2;
                    break;
                case 3:
                    nowGetResourceType = 3;
                    break;
                case 4:
                    nowGetResourceType = 4;
                    break;
                case 5:
                    nowGetResourceType = 5;
                    break;
                }
            break;
            // Tool type 2 shifts nodes 0 to 5 onto rows 6 to 11 (row = node + 6, so node 2 gives
            // row 8).
            case 2: //곡괭이
                switch( nowHitResourceType ) {
                case 0:
                    nowGetResourceType = 6;
                    break;
                case 1:
                    nowGetResourceType = 7;
                    break;
                case 2:
                    nowGetResourceType = 8;
                    break;
                case 3:
                    nowGetResourceType = 9;
                    break;
                case 4:
                    nowGetResourceType = 10;
                    break;
                case 5:
                    nowGetResourceType = 11;
                    break;
                }
            break;
            // Tool type 3 gathers nothing: every node sets the row to -1, message 53/55 is shown,
            // and the method returns before setting a target or moving.
            case 3: //낫
                switch( nowHitResourceType ) {
                case 0:
                    nowGetResourceType = -1;
                    break;
                case 1:
                    nowGetResourceType = -1;
                    break;
                case 2:
                    nowGetResourceType = -1;
                    break;
                case 3:
                    nowGetResourceType = -1;
                    break;
                case 4:
                    nowGetResourceType = -1;
                    break;
                case 5:
                    nowGetResourceType = -1;
                    break;
                }
                Single.Instance.gameManager.BrieflyMessageCall( 53, 55 );
                ResourceAttackStop();
                return;
            // Tool type 12 maps nodes 0 to 3 onto rows 12 to 15; nodes 4 and 5 are refused with
            // message 53/56 and an early return.
            case 12: //양손도끼
                switch( nowHitResourceType ) {
                case 0:
                    nowGetResourceType = 12;
                    break;
                case 1:
                    nowGetResourceType = 13;
                    break;
                case 2:
                    nowGetResourceType = 14;
                    break;
                case 3:
                    nowGetResourceType = 15;
                    break;
                    case 4:
                    nowGetResourceType = -1;
                    Single.Instance.gameManager.BrieflyMessageCall( 53, 56 );
                    ResourceAttackStop();
                    return;
                case 5:
                    nowGetResourceType = -1;
                    Single.Instance.gameManager.BrieflyMessageCall( 53, 56 );
                    ResourceAttackStop();
                    return;
                }
                break;
        }
        //==========

        myTargetResourceAction = targetResourceAction;
		// Reached only when the pair was accepted; the target stored just above lets
		// ResourceAttack face and hit it on arrival.
		if( Single.Instance.gameManager.nowSceneNum == 1 ) { Single.Instance.townManager.OnceTalkChange( -1 ); }
		else {}
        isMoveToHoldObj = false;
        isMoveToResourceObj = true;
        isMoveToTreasureBox = false;
        ResourceAttackStop();
		// The walk targets the node's myPos, while ResourceAttack faces its myTr; these are
		// separate members of ResourAction.
		Vector3 go_pos = targetResourceAction.myPos;
		nvAgent.destination = go_pos;
        isNowMove = true;
        myHoldPos = go_pos;
        AniChange(2, 0.2f);
        if( Coru_HoldPosCheck != null ) { StopCoroutine( Coru_HoldPosCheck ); Coru_HoldPosCheck = null; }
        Coru_HoldPosCheck = HoldPosCheck();
        StartCoroutine( Coru_HoldPosCheck );
    }

    /// <summary>
    /// Checks every 0.2 s whether the character is within 2 units of myHoldPos. Once it is, it
    /// stops the walk, runs the action chosen by the isMoveTo flags (checked in that order), clears
    /// its own handle and ends. With no time limit, it loops until arrival or until a Move entry or
    /// MoveStop stops it.
    /// </summary>
    IEnumerator HoldPosCheck() {
        // A stopping distance of 1.9 sits just under the 2-unit arrival radius checked below, so
        // the agent halts inside that radius.
        nvAgent.stoppingDistance = 1.9f;
        AniChange(2, 0.2f);
        while( true ) {
            // Because of the 0.2 s poll, arrival can be noticed up to 0.2 s late.
            yield return new WaitForSeconds( 0.2f );
            float now_distance = Vector3.Distance(tr.position, myHoldPos);
            if( now_distance < 2 ) {
                if( !isNowSkill ) { AniChange(0, 0.2f); } //도착하면 IDLE 상태
                Single.Instance.soundManager.ChaSoundStop();
                isNowMove = false;
                if( isMoveToHoldObj ) {  //건물, 재료, npc
                    // Type 4 is a door, and moveObjNum picks the scene in
                    // DoorEnterSceneChangeStart. Types 5 and 8 to 24 call a manager method,
                    // skipped when that manager is absent in the current scene. Types 200 and 201
                    // open a once-talk with mode 2 or 3.
                    if( moveObjType == 4 ) {
                        DoorEnterSceneChange( moveObjNum );
                    } else if( moveObjType == 5 ) {
                        if( Single.Instance.townManager != null ) { Single.Instance.townManager.StandCall( moveObjNum ); }
                    } else if( moveObjType == 8 ) {
                        if( Single.Instance.pcCampManager != null ) { Single.Instance.pcCampManager.PackAgeCall(); }
                    } else if( moveObjType == 9 ) {
                        if( Single.Instance.resourceManager != null ) { Single.Instance.resourceManager.GoldenBellCall(); }
                    } else if( moveObjType == 10 ) {
                        if( Single.Instance.homeManager != null ) { Single.Instance.homeManager.SkillManageOpen(); }
                    } else if( moveObjType == 11 ) {           //명예 구슬 상점 버튼 : 무기
                        if( Single.Instance.resourceManager != null ) { Single.Instance.resourceManager.FamePointTradeCall( 0 ); }
                    } else if( moveObjType == 12 ) {
                        if( Single.Instance.resourceManager != null ) { Single.Instance.resourceManager.FamePointTradeCall( 1 ); }
                    } else if( moveObjType == 13 ) {
                        if( Single.Instance.resourceManager != null ) { Single.Instance.resourceManager.FamePointTradeCall( 3 ); }
                    } else if( moveObjType == 14 ) {
                        if (Single.Instance.resourceManager != null) { Single.Instance.resourceManager.FamePointTradeCall(4); }
                    } else if( moveObjType == 15 ) {
                        if( Single.Instance.resourceManager != null ) { Single.Instance.resourceManager.FamePointTradeCall( 5 ); }
                    } else if( moveObjType == 16 ) {
                        if( Single.Instance.resourceManager != null ) { Single.Instance.resourceManager.RelicChangeCall( 0 ); }
                    } else if( moveObjType == 17 ) {
                        if( Single.Instance.resourceManager != null ) { Single.Instance.resourceManager.RelicChangeCall( 1 ); }
                    } else if( moveObjType == 18 ) {
                        if( Single.Instance.resourceManager != null ) { Single.Instance.resourceManager.RelicChangeCall( 2 ); }
                    } else if( moveObjType == 19 ) {
                        if( Single.Instance.resourceManager != null ) { Single.Instance.resourceManager.RelicChangeCall( 3 ); }
                    } else if( moveObjType == 20 ) {
                        if( Single.Instance.resourceManager != null ) { Single.Instance.resourceManager.RelicChangeCall( 4 ); }
                    } else if( moveObjType == 21 ) {
                        if( Single.Instance.resourceManager != null ) { Single.Instance.resourceManager.GoldChangeCall(); }
                    } else if( moveObjType == 22 ) {
                        if( Single.Instance.resourceManager != null ) { Single.Instance.resourceManager.ItemBuyCall( 0 ); }
                    } else if( moveObjType == 23 ) {
                        if( Single.Instance.resourceManager != null ) { Single.Instance.resourceManager.ItemBuyCall( 1 ); }
                    } else if( moveObjType == 24 ) {
                        if( Single.Instance.townManager != null ) { Single.Instance.townManager.ItemSellCall(); }
                    } else if( moveObjType == 200 ) { //npc
                        Single.Instance.gameManager.TalkEvent_OnceStart( 2, nowOnceTalkingModelData, nowOnceTalkingName );
                    } else if( moveObjType == 201 ) { //npc
                        Single.Instance.gameManager.TalkEvent_OnceStart( 3, nowOnceTalkingModelData, nowOnceTalkingName );
                    } else {
                        // Any other type, including 6 and 7, goes to the HoldObjCall of the town
                        // in scene 1 or of the home in scene 4; in other scenes nothing happens.
                        if( Single.Instance.gameManager.nowSceneNum == 1 ) {
                            Single.Instance.townManager.HoldObjCall( moveObjType, moveObjNum );
                        } else if( Single.Instance.gameManager.nowSceneNum == 4 ) {
                            Single.Instance.homeManager.HoldObjCall( moveObjType, moveObjNum );
                        }
                    }
                    // Cleared after dispatch, so a later arrival that did not come through
                    // MoveToObj does not repeat this interaction.
                    isMoveToHoldObj = false;
                }
                else if( isMoveToResourceObj ) {  //채광, 벌목
                    // Any earlier gathering loop is stopped before a fresh one starts, so only one
                    // ResourceAttack swings at a time.
                    ResourceAttackStop();
                    Single.Instance.soundManager.ChaSoundStop();
                    Coru_ResourceAttack = ResourceAttack();
                    StartCoroutine( Coru_ResourceAttack );
                }
                else if( isMoveToTreasureBox ) {  //상자
                    TreasureBoxGet();
                }

                // Clearing the handle tells later Move entries that no poll is running.
                Coru_HoldPosCheck = null;
            yield break;
            }
        }
    }

    //보물상자 열어보기
    private void TreasureBoxGet() {
        // With a full inventory the pickup is abandoned and the flag cleared, so BoxCheck can pick
        // a box again; otherwise the box is sent to its idle position and the pickup clip plays.
        if( Single.Instance.gameManager.inventoryAction.ISInvenFull() ) {
            Single.Instance.gameManager.BrieflyMessageCall( 57, 58 );
            isMoveToTreasureBox = false;
        } else {
            nowTargetBoxAction.GotoIdlePosCall();
            StartCoroutine( GetAniCall() );
        }
    }

    /// <summary>
    /// Plays clip 17 for 0.5 s, then clears isMoveToTreasureBox and returns to clip 0. The flag
    /// stays set during the clip, so BoxCheck does not send the character to another box meanwhile.
    /// </summary>
    IEnumerator GetAniCall() {
        AniChange(17, 0.2f);
        yield return new WaitForSeconds( 0.5f );
        //박스 획득하고
        isMoveToTreasureBox = false;
        AniChange(0, 0.2f);
        yield return null;
    }


    //>>>>>>> 이동 :: 끝

    //>>>>>>> 제작 :: 시작

    public void ItemMakeCall( int make_type, int make_list_num, int make_slot_num, int make_num, int make_item_make_count ) {
        // Adjusts the per-item tick count for skills, then restarts ItemMaking. For types 0 and 1,
        // skill 1 at level 1 removes 40% and at level 2 or more removes 80%, truncated: 50 ticks
        // become 30 or 10.
        if( make_type == 0 || make_type == 1 ) {
            if( Single.Instance.gameManager.pcSkillLevel[ 1 ] > 0 ) {
                float skill_num = 0.4f;
                if( Single.Instance.gameManager.pcSkillLevel[ 1 ] > 1 ) { skill_num += 0.4f; }
                make_item_make_count -= (int)(make_item_make_count * skill_num);
            }
        }
        // Type 2 loses 5 ticks per level of skill 6, so 30 ticks at level 2 become 20. The count
        // can reach zero or below, and ItemMaking then still spends one 0.05 s tick per item.
        if( make_type == 2 ) {
            if( Single.Instance.gameManager.pcSkillLevel[ 6 ] > 0 ) {
                int skill_num = 5 * Single.Instance.gameManager.pcSkillLevel[ 6 ];
                make_item_make_count -= skill_num;
            }
        }

        // All three types read the result ID from column 10 of the same
        // itemMakeData_AnvilWorkbench entry; any other make_type keeps the previous makeItemID.
        // ItemMaking indexes itemData with this ID directly.
        switch( make_type ) {
            case 0:
                makeItemID = Single.Instance.gameData.itemMakeData_AnvilWorkbench[make_list_num][make_slot_num][10];
                break;
            case 1:
                makeItemID = Single.Instance.gameData.itemMakeData_AnvilWorkbench[make_list_num][make_slot_num][10];
                break;
            case 2:
                makeItemID = Single.Instance.gameData.itemMakeData_AnvilWorkbench[make_list_num][make_slot_num][10];
                break;
        }

        makeItemNum = make_num;
        makeItemMakeCount = make_item_make_count;
        // A craft already running is stopped so that its counters are not shared with the new one.
        if( Coru_ItemMaking != null ) { StopCoroutine( Coru_ItemMaking ); Coru_ItemMaking = null; }
        Coru_ItemMaking = ItemMaking( make_type, make_list_num, make_slot_num );
        StartCoroutine( Coru_ItemMaking );
    }

    /// <summary>
    /// Shows the craft widget, starts the matching work animation loop, and makes makeItemNum items
    /// one after another. Each item takes makeItemMakeCount ticks of 0.05 s and is added to the
    /// inventory with a rolled grade. When the count reaches zero, it hides the widget, stops the
    /// animation loop and returns to clip 0.
    /// </summary>
    IEnumerator ItemMaking( int make_type, int make_list_num, int make_slot_num ) {
        int max_grade = 0;
        // Grade upgrades apply to types 0 and 1 only; worker flag 3 overrides flag 2, raising max
        // grade from 1 to 2.
        if( make_type == 0 || make_type == 1 ) {
            if( Single.Instance.gameManager.isHaveWorkerTop[ 2 ] ) { max_grade = 1; }
            if( Single.Instance.gameManager.isHaveWorkerTop[ 3 ] ) { max_grade = 2; }
        }
        ui_Talk.itemMakeWidgetObj.SetActive( true );
        // The icon uses column 0 of the item row as the atlas index and column 1 as the sprite
        // name.
        ui_Talk.itemMakeIconSprite.atlas = Single.Instance.gameData.itemIconAtlas[ Single.Instance.gameData.itemData[ makeItemID ][ 0 ] ];
        ui_Talk.itemMakeIconSprite.spriteName = Single.Instance.gameData.itemData[ makeItemID ][ 1 ].ToString();
        ui_Talk.itemMakeNumLabel.text = makeItemNum.ToString();

        if( Coru_MakingAction != null ) { StopCoroutine( Coru_MakingAction ); Coru_MakingAction = null; }
        // Type 0 swings at the anvil, and types 1 and 2 loop the workbench clip; any other type
        // makes items with no work animation.
        if( make_type == 0 ) {
            Coru_MakingAction = AnvilHitAction();
            StartCoroutine( Coru_MakingAction );
        } else if( make_type == 1 || make_type == 2 ) {
            Coru_MakingAction = WorkbenchWorkAction( make_type );
            StartCoroutine( Coru_MakingAction );
        }

        while ( makeItemNum > 0 ) {
            int make_grade = 0;
            int need_rate = 0;
            if( max_grade == 1 ) {
                need_rate = 90;
            } else if( max_grade == 2 ) {
                need_rate = 80;
            }
            // Random.Range(0, 101) on ints returns 0 to 100, so an upgrade succeeds on 91 to 100
            // (10 of 101) at max grade 1, or on 81 to 100 (20 of 101) at max grade 2. The grade is
            // then 1 or 2 in either case, since the upper bound 3 is excluded.
            if( max_grade > 0 && Random.Range( 0, 101 ) > need_rate ) {
                make_grade = Random.Range( 1, 3 );
            }

            bool is_go = true;
            int now_make_count = 0;
            ui_Talk.itemMakeSlider.value = 0;
            while ( is_go ) {
                yield return new WaitForSeconds( 0.05f );
                now_make_count++;
                // The slider fills by one tick's share every 0.05 s; with 20 ticks it rises in
                // steps of 0.05, and each item takes 1 s.
                ui_Talk.itemMakeSlider.value = (float)now_make_count / makeItemMakeCount;
                if( now_make_count >= makeItemMakeCount ) { is_go = false; }
            }
            makeItemNum--;
            // For type 2, skill 7 gives a chance to make this item without using up the count: 20
            // per level must exceed a roll of 1 to 100, which is 19% at level 1 and 39% at level
            // 2.
            if( make_type == 2 ) {
                if( Single.Instance.gameManager.pcSkillLevel[ 7 ] > 0 ) {
                    int skill_num = 20 * Single.Instance.gameManager.pcSkillLevel[ 7 ];
                    if( skill_num > Random.Range( 1, 101 ) ) {
                        makeItemNum++;
                    }
                }
            }
            ui_Talk.itemMakeNumLabel.text = makeItemNum.ToString();

            // The inventory is checked after the count has already dropped. When it is full,
            // nothing is added, and ItemMakingStop halts this coroutine, the animation loop and
            // the widget.
            if( Single.Instance.gameManager.inventoryAction.ISInvenFull() ) {
                Single.Instance.gameManager.BrieflyMessageCall( 57, 58 );
                ItemMakingStop();
            } else {
                Single.Instance.gameManager.inventoryAction.AnvilWorkbenchMakeItemAdd( make_list_num, make_slot_num, make_grade );
                // During the tutorial, step 6 advances to 7 once 5 of item 44 are held, and step 7
                // advances to 8 once 5 of item 1001 are held. Each advance hides the system
                // message and starts the next talk event.
                if( Single.Instance.gameManager.isNowTutorial ) {
                    if( Single.Instance.gameManager.tutorialStepNum == 6 ) {
                        int totem_num = Single.Instance.gameManager.inventoryAction.GetHaveItemNum( 44 );    //토템
                        if( 5 <= totem_num ) {
                            Single.Instance.gameManager.TutorialStepChange( 7 );
                            Single.Instance.gameManager.SystemMessageOff();
                            Single.Instance.gameManager.TalkEvent( 18 );
                        }
                    } else if( Single.Instance.gameManager.tutorialStepNum == 7 ) {
                        int potion_num = Single.Instance.gameManager.inventoryAction.GetHaveItemNum( 1001 );   // 파밍 버프
                        if( 5 <= potion_num ) {
                            Single.Instance.gameManager.TutorialStepChange( 8 );
                            Single.Instance.gameManager.SystemMessageOff();
                            Single.Instance.gameManager.TalkEvent( 20 );
                        }
                    }
                }
            }
        }
        ItemMakeUIClose();
        if( Coru_MakingAction != null ) { StopCoroutine( Coru_MakingAction ); Coru_MakingAction = null; }
        AniChange(0, 0.2f);
        yield return null;
    }

    /// <summary>
    /// Used both at the normal end of ItemMaking and by ItemMakingStop.
    /// </summary>
    private void ItemMakeUIClose() {
        ui_Talk.itemMakeWidgetObj.SetActive( false );
    }

    /// <summary>
    /// Endless swing loop, stopped only through Coru_MakingAction. Each swing lasts the clip length
    /// divided by attackSpeed and hits at its midpoint; at speed 1.5, a 1.2 s clip gives a 0.8 s
    /// swing with the hit at 0.4 s. The hit needs an anvil selected in homeManager; without one,
    /// the swing plays with no effect, sound or HitCall.
    /// </summary>
    private IEnumerator AnvilHitAction() {
        myAnimation[ "Melee Right Attack 02" ].speed = attackSpeed;
        while ( true ) {
            AniChange(22, 0.2f);
            float waitTime = animations[22].length / attackSpeed;
            yield return new WaitForSeconds( waitTime * 0.5f );
            // The effect is switched off before it moves, then switched on 0.5 units above the
            // anvil for this hit.
            myHitEff.SetActive( false );
            if( Single.Instance.homeManager.nowSelectAnvilHitAction != null ) {
                myHitEff.transform.position = new Vector3( Single.Instance.homeManager.nowSelectAnvilHitAction.myTr.position.x, Single.Instance.homeManager.nowSelectAnvilHitAction.myTr.position.y + 0.5f, Single.Instance.homeManager.nowSelectAnvilHitAction.myTr.position.z );
                myHitEff.SetActive( true );
                Single.Instance.soundManager.ChaSoundCall( 4, false );
                Single.Instance.homeManager.nowSelectAnvilHitAction.HitCall();
            }
            yield return new WaitForSeconds( waitTime * 0.5f );
            // AniChange(-1) stops the clip and the character sound before the next swing
            // crossfades in.
            AniChange(-1, 0.2f);
        }
    }

    /// <summary>
    /// Endless loop playing clip 33 at its full length, not scaled by attackSpeed. The work sound
    /// for the make type (5 for type 1, 6 for type 2) plays on every other pass, starting with the
    /// first, because is_sound flips each time.
    /// </summary>
    private IEnumerator WorkbenchWorkAction( int make_type ) {
        bool is_sound = true;
        while ( true ) {
            if( is_sound ) {
                if( make_type == 1 ) {
                    Single.Instance.soundManager.ChaSoundCall( 5, false );
                } else if( make_type == 2 ) {
                    Single.Instance.soundManager.ChaSoundCall( 6, false );
                }
                is_sound = false;
            } else {
                is_sound = true;
            }
            AniChange(33, 0.2f);
            float waitTime = animations[33].length;
            yield return new WaitForSeconds( waitTime );
            AniChange(-1, 0.2f);
        }
    }

    /// <summary>
    /// Stops both crafting coroutines and hides the widget but does not change the clip, so callers
    /// such as MoveStop set the animation themselves.
    /// </summary>
    private void ItemMakingStop() {
        if( Coru_ItemMaking != null ) { StopCoroutine( Coru_ItemMaking ); Coru_ItemMaking = null; }
        if( Coru_MakingAction != null ) { StopCoroutine( Coru_MakingAction ); Coru_MakingAction = null; }
        ItemMakeUIClose();
    }

    //>>>>>>> 제작 :: 끝

    //>>>>>>> 채광, 벌목 :: 시작

    private void ResourceAttackStop() {
        // Does nothing when no gathering loop is tracked; otherwise it stops the loop and clears
        // the handle so the next start is tracked.
        if( Coru_ResourceAttack != null ) { StopCoroutine( Coru_ResourceAttack ); Coru_ResourceAttack = null; }
    }

    /// <summary>
    /// Gathering loop started on arrival at a node. Each pass swings once, grants one yield from
    /// resourceGetData at the swing's midpoint, then reports the hit to the node. It ends when
    /// GetIsDieAndHitCall returns false, then returns to clip 0.
    /// </summary>
    IEnumerator ResourceAttack() {
        // The character faces the node's transform once at the start and does not turn again
        // during the loop.
        transform.LookAt( myTargetResourceAction.myTr );
        myAnimation[ "Chop Tree" ].speed = attackSpeed;
        myAnimation[ "Melee Right Attack 01" ].speed = attackSpeed;
        myAnimation[ "Melee Right Attack 02" ].speed = attackSpeed;
        int ani_num = 0;
        switch ( nowUseToolType ) {
            case 0: //곡괭이
                ani_num = 33;
                break;
            case 1: //도끼
                ani_num = 9;
                break;
            case 2: //곡괭이
                ani_num = 22;
                break;
            case 3: //낫
                ani_num = 21;
                break;
            case 12: //양손도끼
                ani_num = 22;
                break;
        }
        // Tool 0 waits a full scaled clip length on each half instead of half of it, so its swing
        // takes twice as long: a 1 s clip at speed 1.5 gives about 1.33 s per swing instead of
        // 0.67 s.
        float wait_half_time = 0.5f;
        if( nowUseToolType == 0 ) {
            wait_half_time = 1f;
        }

        bool is_go = true;
        while (is_go) {
            AniChange(ani_num, 0.2f);
            float waitTime = animations[ ani_num ].length / attackSpeed;
            yield return new WaitForSeconds( waitTime * wait_half_time );
            // Items are granted before the node is hit, so the swing that ends the loop still
            // yields items. If the inventory is full, ResourceItemToInven calls MoveStop, which
            // stops this loop.
            ResourceItemToInven();
            myHitEff.SetActive( false );
            // Tool 0 hits without the hit effect and passes false; every other tool shows the
            // effect 0.5 units above the node and passes true.
            if( nowUseToolType == 0 ) {
                if( myTargetResourceAction != null ) { is_go = myTargetResourceAction.GetIsDieAndHitCall( false ); }
            } else {
                if( myTargetResourceAction != null ) {
                    myHitEff.transform.position = new Vector3( myTargetResourceAction.myTr.position.x, myTargetResourceAction.myTr.position.y + 0.5f, myTargetResourceAction.myTr.position.z );
                    myHitEff.SetActive( true );
                    is_go = myTargetResourceAction.GetIsDieAndHitCall( true );
                }
            }
            yield return new WaitForSeconds( waitTime * wait_half_time );
            AniChange(-1, 0.2f);
        }
        AniChange(0, 0.2f);
        yield return null;
    }

    /// <summary>
    /// Each resourceGetData row holds three triples: item ID, minimum and exclusive maximum. For
    /// every triple with an ID above 0, an amount is rolled; a positive roll is added, plus one
    /// bonus unit when worker flag 1 is set. For example, triple (5, 1, 4) rolls 1 to 3 and with
    /// the flag grants 2 to 4 of item 5, while a roll of 0 grants nothing.
    /// </summary>
    private void ResourceItemToInven() {
        int add_num = 0;
        if( Single.Instance.gameManager.isHaveWorkerTop[ 1 ] ) { add_num++; }
        ArrayList item_list = new ArrayList();
        ArrayList pc_get_list = new ArrayList();
        int [] data = Single.Instance.gameData.resourceGetData[ nowGetResourceType ];
        for ( int i = 0; i < 3; i++ ) {
            if ( data[ i * 3 ] > 0 ) {
                int add_value = Random.Range( data[ i * 3 + 1 ], data[ i * 3 + 2 ] );
                if ( add_value > 0 ) {
                    item_list.Add( data[ i * 3 ] );
                    item_list.Add( add_value + add_num );
                    pc_get_list.Add( data[ i * 3 ] );
                    pc_get_list.Add( add_value + add_num );
                }
            }
        }
        // ItemAddCall returns a non-empty list when not everything fitted; gathering then stops
        // with the full-inventory message, and otherwise the gained items pop up over the
        // character.
        ArrayList check_item_list = Single.Instance.gameManager.inventoryAction.ItemAddCall(item_list, false );
        if( check_item_list.Count > 0 ) {
            MoveStop();
            Single.Instance.gameManager.BrieflyMessageCall( 57, 58 );
        }
        else { 
            ui_Talk.GetItemOn( pc_get_list );
        }
        // Tutorial step 4 advances to 5 once 5 of item 31 and 5 of item 37 are held.
        if( Single.Instance.gameManager.isNowTutorial ) {
            if( Single.Instance.gameManager.tutorialStepNum == 4 ) {
                int bark_num = Single.Instance.gameManager.inventoryAction.GetHaveItemNum( 31 ); //나무껍질
                int stone_dust_num = Single.Instance.gameManager.inventoryAction.GetHaveItemNum( 37 ); //돌빛가루
                if( 5 <= bark_num && 5 <= stone_dust_num ) {
                    Single.Instance.gameManager.TutorialStepChange( 5 );
                    Single.Instance.gameManager.SystemMessageOff();
                    Single.Instance.gameManager.TalkEvent( 15 );
                }
            }
        }
    }

    //>>>>>>> 채광, 벌목 :: 끝

    public void AniChange(int num, float time) {
        // Index -1 stops the current clip and the character sound and leaves nowAniClipNum
        // unchanged. Any other index crossfades over time seconds to that clip in animations, so
        // it must lie within gameManager.npcAniClips. Index 2 also starts character sound 0
        // looping, which is why arrival and MoveStop stop that sound.
        if( num == -1 ) {
            myAnimation.Stop();
            Single.Instance.soundManager.ChaSoundStop();
        } else {
            myAnimation.CrossFade( animations[ num ].name, time );
            if( num == 2 ) {
                Single.Instance.soundManager.ChaSoundCall( 0, true );
            }
	        nowAniClipNum = num;
        }
    }

    /// <summary>
    /// After a scene change, points the talk frame billboard at the new main camera, turns
    /// auto-battle box checks off and plays clip 7.
    /// </summary>
    public void PC_SceneChangeRenew() {
        ui_Talk.gameObject.GetComponent<UIBillboard>().MainCameraFind();
        AutoBattleOnOff( false );
        AniChange( 7, 0.2f );
    }


    /// <summary>
    /// Runs the door transition as a coroutine so the door sound plays 0.3 s before the scene
    /// switch.
    /// </summary>
    private void DoorEnterSceneChange( int door_num ) {
        StartCoroutine( DoorEnterSceneChangeStart( door_num ) );
    }

    IEnumerator DoorEnterSceneChangeStart( int door_num ) {
        Single.Instance.soundManager.ChaSoundCall( 7, false );
        yield return new WaitForSeconds( 0.3f );
        // Doors 0, 1 and 2 load scenes 1, 4 and 9. Door 3 loads scene 4 only while story step 1 is
        // not done; otherwise nothing follows the sound.
        if( door_num == 0 ) { //시가
            Single.Instance.gameManager.SceneChange( 1, false );
        } else if( door_num == 1 ) {  //전당
            Single.Instance.gameManager.SceneChange( 4, true );
        } else if( door_num == 2 ) {  //지옥동굴
            Single.Instance.gameManager.SceneChange( 9, false );
        } else if( door_num == 3 ) {  //전당 오크 공주 입구
            if( !Single.Instance.gameManager.isStoryStep[ 1 ] ) { 
                Single.Instance.gameManager.SceneChange( 4, true );
            }
        }
    }

    /// <summary>
    /// Shows passer-by line talk_num in the bubble; a bubble still running is stopped and replaced,
    /// which restarts the 2.5 s timer.
    /// </summary>
    public void MeaninglessCall( int talk_num ) {
        if( isNowFrameTalking ) { return; }
        if( Coru_FrameTalking != null ) { StopCoroutine( Coru_FrameTalking ); Coru_FrameTalking = null; }
        Coru_FrameTalking = FrameTalking( talk_num );
        StartCoroutine( Coru_FrameTalking );
    }

    IEnumerator FrameTalking( int talk_num ) {
        talkFrameSprite.SetActive( true );
        // The line comes from passerbyMeaninglessTalk for the current language, indexed by
        // talk_num.
        talkFrameLabel.text = Single.Instance.textData.passerbyMeaninglessTalk[ Single.Instance.gameManager.nowLanguageType ][ talk_num ];
        yield return new WaitForSeconds( 2.5f );
        talkFrameSprite.SetActive( false );
        isNowFrameTalking = false;
        Coru_FrameTalking = null;
        yield return null;
    }

    /// <summary>
    /// Reads a scroll item's row through GetItemDataRow: column 3 picks the skill and column 5 its
    /// strength. A sub type not listed for its skill leaves the rate or count at 0. A main type
    /// without a case still plays the start animation but runs no skill.
    /// </summary>
    public void ScrollUseCall( int item_id ) {
        // The parameter is reused to hold the row index, not the ID.
        item_id = Single.Instance.gameData.GetItemDataRow( item_id );
        int main_type = Single.Instance.gameData.itemData[ item_id ][ 3 ];
		int less_type = Single.Instance.gameData.itemData[ item_id ][ 5 ];
        // Shield skills 103 and 104 play their own start effect in PCShieldSkill. Every other type
        // runs SkillUseStart alongside the skill coroutine, whose 1 s wait lets the opening clip
        // and start effect finish first.
        if( main_type != 103 && main_type != 104 ) { //물방패 이외에 액션 필요한 것들만
            StartCoroutine( SkillUseStart() );
        }
        switch ( main_type ) {
            // Heal sub types 90 to 93 give rates 0.3 to 0.6 in steps of 0.1, for one target.
            case 100:   //치유 스킬
                float heal_rate = 0;
                switch ( less_type ) {
                    case 90:
                        heal_rate = 0.3f;
                        break;
                    case 91:
                        heal_rate = 0.4f;
                        break;
                    case 92:
                        heal_rate = 0.5f;
                        break;
                    case 93:
                        heal_rate = 0.6f;
                        break;
                }
                // The arguments are target selector 1, the rate and effect 1; effects 1 and 2 heal
                // one target, and effect 3 heals all.
                StartCoroutine( PCHealSkill( 1, heal_rate, 1 ) );
                break;
            case 101:   //신성한 힐
            // Sub types 94 to 97 give 0.45 to 0.6 in steps of 0.05, with effect 2.
            float high_heal_rate = 0;
            switch ( less_type ) {
                case 94:
                    high_heal_rate = 0.45f;
                    break;
                case 95:
                    high_heal_rate = 0.5f;
                    break;
                case 96:
                    high_heal_rate = 0.55f;
                    break;
                case 97:
                    high_heal_rate = 0.6f;
                    break;
                }
                StartCoroutine( PCHealSkill( 1, high_heal_rate, 2 ) );
                break;
            case 102:   //광역 힐
                // Sub types 98 to 101 give 0.3 to 0.6 for the all-target heal; the target selector
                // -1 is not used on that path.
                float over_heal_rate = 0;
                switch ( less_type ) {
                    case 98:
                        over_heal_rate = 0.3f;
                        break;
                    case 99:
                        over_heal_rate = 0.4f;
                        break;
                    case 100:
                        over_heal_rate = 0.5f;
                        break;
                    case 101:
                        over_heal_rate = 0.6f;
                        break;
                }
                StartCoroutine( PCHealSkill( -1, over_heal_rate, 3 ) );
                break;
            case 103:   //물방패
                // Sub types 102 to 105 give durations 4 to 7 for a shield on an ally; the 104
                // branch uses the same scale for a self shield.
                int shield_count = 0;
                switch ( less_type ) {
                    case 102:
                        shield_count = 4;
                        break;
                    case 103:
                        shield_count = 5;
                        break;
                    case 104:
                        shield_count = 6;
                        break;
                    case 105:
                        shield_count = 7;
                        break;
                }
                StartCoroutine( PCShieldSkill( 1, shield_count ) );
                break;
            case 104:   //풍방패
                int wind_shield_count = 0;
                switch ( less_type ) {
                    case 106:
                        wind_shield_count = 4;
                        break;
                    case 107:
                        wind_shield_count = 5;
                        break;
                    case 108:
                        wind_shield_count = 6;
                        break;
                    case 109:
                        wind_shield_count = 7;
                        break;
                }
                StartCoroutine( PCShieldSkill( -1, wind_shield_count ) );
                break;
            case 105:   //용기의 함성
                // Counts grow by 3 per sub type for 105 and by 4 per sub type for 106 and 107; for
                // example, sub type 115 gives 14.
                int cour_count = 0;
                switch ( less_type ) {
                    case 110:
                        cour_count = 10;
                        break;
                    case 111:
                        cour_count = 13;
                        break;
                    case 112:
                        cour_count = 16;
                        break;
                    case 113:
                        cour_count = 19;
                        break;
                }
                StartCoroutine( PCDashSkill( cour_count ) );
                break;
            case 106:   //신속의 찬가
                int speed_count = 0;
                switch ( less_type ) {
                    case 114:
                        speed_count = 10;
                        break;
                    case 115:
                        speed_count = 14;
                        break;
                    case 116:
                        speed_count = 18;
                        break;
                    case 117:
                        speed_count = 22;
                        break;
                }
                StartCoroutine( PCSpeedUpSkill( speed_count ) );
                break;
            case 107:   //분노의 포효
                int att_count = 0;
                switch ( less_type ) {
                    case 118:
                        att_count = 10;
                        break;
                    case 119:
                        att_count = 14;
                        break;
                    case 120:
                        att_count = 18;
                        break;
                    case 121:
                        att_count = 22;
                        break;
                }
                StartCoroutine( PCAttackUpSkill( att_count ) );
                break;
            // Types 109 to 111 pass their sub type straight through as the buff grade, with buff
            // kinds 0, 1 and 2.
            case 109:   //조건 완전 달성 : 공작위로 버프부여
                StartCoroutine( PCBuffSkill( 0, less_type ) );
                break;
            case 110:   //명예 힘의 버프
                StartCoroutine( PCBuffSkill( 1, less_type ) );
                break;
            case 111:   //명예 체력 버프
                StartCoroutine( PCBuffSkill( 2, less_type ) );
                break;
        }
    }

    /// <summary>
    /// Follows the shared cast timing: isNowSkill stays set for 2 s, cast clip 34 plays at 1 s and
    /// the effect lands at 1.5 s. Buff kind 0, 1 or 2 selects skill sound 8, 7 or 9 before the
    /// battle manager applies the buff.
    /// </summary>
    IEnumerator PCBuffSkill( int buff_type, int buff_grade ) {
        Debug.Log( buff_type );
        isNowSkill = true;
        yield return new WaitForSeconds( 1f );
        AniChange( 34, 0.2f );
        yield return new WaitForSeconds( 0.5f );
        if( buff_type == 0 ) {
            Single.Instance.soundManager.PCSkillSoundOn( 8 );
        } else if( buff_type == 1 ) {
            Single.Instance.soundManager.PCSkillSoundOn( 7 );
        } else if( buff_type == 2 ) {
            Single.Instance.soundManager.PCSkillSoundOn( 9 );
        }
        Single.Instance.defense_BattleManager.BuffSkillCall( buff_type, buff_grade );
        yield return new WaitForSeconds( 0.5f );
        isNowSkill = false;
        SkillEnd();
        yield return null;
    }

    /// <summary>
    /// Single-target heals ask GetHealTarget for a target with threshold 0.99; a first entry of -1
    /// means none qualified, so a random mercenary is healed instead. The character turns to face
    /// whichever target is healed.
    /// </summary>
    IEnumerator PCHealSkill( int target_num, float heal_rate, int skill_eff_num ) {
        isNowSkill = true;
        yield return new WaitForSeconds( 1f );
        AniChange( 34, 0.2f );
        yield return new WaitForSeconds( 0.5f );
        ArrayList target_list = new ArrayList();
        if( skill_eff_num == 1 || skill_eff_num == 2 ) {
            target_list = Single.Instance.defense_BattleManager.GetHealTarget( target_num, 0.99f );
            // Element 0 is cast to int here, so GetHealTarget must return at least one entry.
            int ran_target = (int)target_list[ 0 ];
            if( ran_target == -1 ) {  //줄 방패인데 다 힐을 받았어
                int mer_target = Single.Instance.defense_BattleManager.GetMercenaryRanTarget();
                tr.LookAt( Single.Instance.defense_BattleManager.GetOrcPos( mer_target ) );
                Single.Instance.defense_BattleManager.PushEff_PC_NormalHeal( skill_eff_num, mer_target, heal_rate );
            } else {
                tr.LookAt( Single.Instance.defense_BattleManager.GetOrcPos( (int)target_list[ 0 ] ) );
                Single.Instance.defense_BattleManager.PushEff_PC_NormalHeal( skill_eff_num, (int)target_list[ 0 ], heal_rate );
            }
        } else if( skill_eff_num == 3 ) {
            Single.Instance.defense_BattleManager.PushEff_PC_AllHealCall( heal_rate, skill_eff_num );
        }
        yield return new WaitForSeconds( 0.5f );
        isNowSkill = false;
        SkillEnd();
        yield return null;
    }

    /// <summary>
    /// Starts casting at once, unlike the other skills: the start effect and sound play
    /// immediately, the shield applies after 0.5 s and isNowSkill clears after 1 s. Ally shields
    /// pick their target the same way single heals do.
    /// </summary>
    IEnumerator PCShieldSkill( int target_type, int continue_time ) {
        isNowSkill = true;
        myAnimation.Stop();
        Single.Instance.defense_BattleManager.SkillStartEffCall( tr.position );
        Single.Instance.soundManager.SkillStartSoundOn();
        AniChange( 34, 0.2f );
        yield return new WaitForSeconds( 0.5f );
        if( target_type == -1 ) { //-1은 방패가 자기 자신에게
            Single.Instance.defense_BattleManager.PushEff_PC_Shield( -1, continue_time );
        } else { //방패가 아군에게 버프를 주면
            ArrayList target_list = new ArrayList();
            target_list = Single.Instance.defense_BattleManager.GetHealTarget( 1, 0.99f );
            int ran_target = (int)target_list[ 0 ];
            if( ran_target == -1 ) { //줄 방패인데 다 버프를 받았어
                int mer_target = Single.Instance.defense_BattleManager.GetMercenaryRanTarget();
                tr.LookAt( Single.Instance.defense_BattleManager.GetOrcPos( mer_target ) );
                Single.Instance.defense_BattleManager.PushEff_PC_Shield( mer_target, continue_time );
            } else {
                tr.LookAt( Single.Instance.defense_BattleManager.GetOrcPos( (int)target_list[ 0 ] ) );
                Single.Instance.defense_BattleManager.PushEff_PC_Shield( (int)target_list[ 0 ], continue_time );
            }
        }
        yield return new WaitForSeconds( 0.5f );
        isNowSkill = false;
        SkillEnd();
        yield return null;
    }

    /// <summary>
    /// Applies PushEff_PC_Courage with the count after the shared 1.5 s cast, then clears
    /// isNowSkill at 2 s.
    /// </summary>
    IEnumerator PCDashSkill( int count_time ) {
        isNowSkill = true;
        yield return new WaitForSeconds( 1f );
        AniChange( 34, 0.2f );
        yield return new WaitForSeconds( 0.5f );
        Single.Instance.defense_BattleManager.PushEff_PC_Courage( count_time );
        yield return new WaitForSeconds( 0.5f );
        isNowSkill = false;
        SkillEnd();
        yield return null;
    }

    /// <summary>
    /// Same cast timing; mode 0 of PushEff_PC_Excetiment carries the speed count.
    /// </summary>
    IEnumerator PCSpeedUpSkill( int count_time ) {
        isNowSkill = true;
        yield return new WaitForSeconds( 1f );
        AniChange( 34, 0.2f );
        yield return new WaitForSeconds( 0.5f );
        Single.Instance.defense_BattleManager.PushEff_PC_Excetiment( 0, count_time );
        yield return new WaitForSeconds( 0.5f );
        isNowSkill = false;
        SkillEnd();
        yield return null;
    }

    /// <summary>
    /// Same cast timing; mode 1 of PushEff_PC_Excetiment carries the attack count.
    /// </summary>
    IEnumerator PCAttackUpSkill( int count_time ) {
        isNowSkill = true;
        yield return new WaitForSeconds( 1f );
        AniChange( 34, 0.2f );
        yield return new WaitForSeconds( 0.5f );
        Single.Instance.defense_BattleManager.PushEff_PC_Excetiment( 1, count_time );
        yield return new WaitForSeconds( 0.5f );
        isNowSkill = false;
        SkillEnd();
        yield return null;
    }

    /// <summary>
    /// Opening of non-shield casts: stops the current clip, plays clip 4, and at 0.5 s shows the
    /// start effect at the character and plays the start sound. It does not set isNowSkill; the
    /// skill coroutine running alongside does.
    /// </summary>
    IEnumerator SkillUseStart() {
        myAnimation.Stop();
        AniChange( 4, 0.2f );
        yield return new WaitForSeconds( 0.5f );
        Single.Instance.defense_BattleManager.SkillStartEffCall( tr.position );
        Single.Instance.soundManager.SkillStartSoundOn();
        yield return null;
    }

    /// <summary>
    /// Turns object selection on when it is off and neither the inventory nor the world map is
    /// open. It then resumes clip 2 if a walk is still under way, or clip 0 otherwise.
    /// </summary>
    private void SkillEnd() {
        if( !Single.Instance.gameManager.isNowObjSelect && !Single.Instance.gameManager.isNowInventoryOpen && !Single.Instance.gameManager.isNowWorldMapOpen ) {
            Single.Instance.gameManager.isNowObjSelect = true;
        }
        if( isNowMove ) {
            AniChange( 2, 0.2f );
        } else {
            AniChange( 0, 0.2f );
        }
    }

	/// <summary>
	/// Faces the target and plays clip 34 for 1.5 s before idling; it applies no heal and does not
	/// set isNowSkill.
	/// </summary>
	public void TutoHealCall( Transform target_tr ) {
		tr.LookAt( target_tr );
		StartCoroutine( TutoHealAni() );
	}

	IEnumerator TutoHealAni() {
        AniChange( 34, 0.2f );
        yield return new WaitForSeconds( 1.5f );
        AniChange( 0, 0.2f );
	}

    /// <summary>
    /// Turning on twice starts only one BoxCheck because of the null handle check; turning off
    /// stops it and clears the handle. The talk UI icon follows is_on either way.
    /// </summary>
    public void AutoBattleOnOff( bool is_on ) {
        if( is_on ) {
            ui_Talk.AutoBattleIconOnOff( is_on );
            if ( Coru_BoxCheck == null ) {
                Coru_BoxCheck = BoxCheck();
                StartCoroutine( Coru_BoxCheck );
            }
        } else {
            ui_Talk.AutoBattleIconOnOff( is_on );
            if ( Coru_BoxCheck != null ) {
                StopCoroutine( Coru_BoxCheck );
                Coru_BoxCheck = null;
            }
        }
    }

    /// <summary>
    /// Every 2 s, when no skill plays and no box is targeted, asks the battle UI manager for an
    /// active box and walks to it. MoveToTreasureBox sets isMoveToTreasureBox, so no new box is
    /// requested until that pickup ends or is abandoned.
    /// </summary>
    IEnumerator BoxCheck() {
        while( true  ) {
            if( !isNowSkill ) {
                if( !isMoveToTreasureBox ) {
                    TreasureBoxAction target_box = Single.Instance.defense_BattleUIManager.GetActiveBox();
                    if ( target_box != null ) {
                        MoveToTreasureBox( target_box );
                        Debug.Log( "" + target_box.myGrade + " : " + target_box.myNum + " : " + target_box.isMeActive );
                    }
                }
            }
            yield return new WaitForSeconds( 2f );
        }
    }

    /// <summary>
    /// Passes the list unchanged to GetItemOn; ResourceItemToInven passes its own gains there as
    /// flat pairs of item ID and amount.
    /// </summary>
    public void ItemGetOutput( ArrayList add_item_list ) {
        ui_Talk.GetItemOn( add_item_list );
    }
}
