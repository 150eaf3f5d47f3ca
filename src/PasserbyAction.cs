/*
 * Runs one town passerby NPC. MeSetup builds its collider, talk bubble, animation and
 * NavMeshAgent, then MoveToLand sends it toward the next entry of its route array myWay. The
 * HoldPosCheck coroutine checks distance every 0.2 seconds. On arrival it destroys the object,
 * moves on to the next route point, or enters the stand-buying flow (Buyidle, GotoBuy, then
 * ItemBuy, Costly or NoItem), and each of those calls MoveToLand again. Player clicks arrive
 * through MeaninglessCall. It either shows a timed speech bubble through FrameTalking or, for an
 * NPC carrying slave or battle info, stops the NPC and notifies the town manager. The Coru_
 * handles and the buying and run-away flags are shared state: each starter stops the running
 * coroutine before replacing it, and the arrival loop reads the flags.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.AI;

public class PasserbyAction : MonoBehaviour
{
    [Header("기본 정보")]
    public int[] myModelData = new int[27];
    public string myName;
    /// <summary>
    /// Route as indices into townManager.movePoint. nextGoalPoint indexes into this array and
    /// starts at 1 in MeSetup, so the route needs at least two entries.
    /// </summary>
    public int[] myWay;
    public int nextGoalPoint;
    public int myPasserbyNum;
    /// <summary>
    /// Chooses the name text row in MyNameSetup. Any value outside 0 to 2 falls back to the type-0
    /// row.
    /// </summary>
    public int myPasserbyType;//0 일반인, 1 왕국의비밀요원, 2 허수아비장수

    /// <summary>
    /// First target, taken in MeSetup from movePoint[myWay[1]].
    /// </summary>
    public Vector3 myGaolPos;
    public UnitBaseInfo unitBase;

    [Header("애니메이션")]
    public Animation myAnimation;
    public AnimationClip[] animations;
    /// <summary>
    /// Index last passed to AniChange. -1 means no clip has played yet.
    /// </summary>
    private int nowAniClipNum;

    [Header("TR 캐싱")]
    public Transform tr;
    public NavMeshAgent nvAgent;

    [Header("그림자")]
    public GameObject myShadow;

    [Header("face")]
    public GameObject[] myFace = new GameObject[18];
    public int myFaceMaxNum;

    private bool isNowMove;
    /// <summary>
    /// The current target that HoldPosCheck measures against. WalkAgain resumes toward it after a
    /// talk stop.
    /// </summary>
    private Vector3 myHoldPos;
    /// <summary>
    /// Handle to the running arrival loop, or null when none runs. MoveToLand stops the old loop
    /// before starting a new one, so only one loop polls at a time.
    /// </summary>
    IEnumerator Coru_HoldPosCheck;



    private bool isMoveToHoldObj;
    private int moveObjType;
    private int moveObjNum;

    GameObject talkFrameSprite;
    UILabel talkFrameLabel;
    UILabel talkFrameNameLabel;

    /// <summary>
    /// Set only by MeaninglessCall and cleared when FrameTalking ends. While it is set, further
    /// clicks are ignored.
    /// </summary>
    private bool isNowFrameTalking;
    IEnumerator Coru_FrameTalking;

    /// <summary>
    /// Number of random talks already shown. MeaninglessCall stops after five.
    /// </summary>
    private int meaninglessTalkcount;

    [Header("아랫사람정보")]
    public bool isHaveSlave;
    public int[] haveSlaveModelData = new int[27];
    public int[] haveSlaveStateData = new int[30];
    public GameObject mySlave;
    public PasserbySlaveAction mySlaveAction;

    [Header("공방정보")]
    public bool isHaveBattle;
    public int[] haveBattleInfoData;

    IEnumerator Coru_BuyIdle;
    /// <summary>
    /// Set by GotoBuy so that the next arrival enters the buying branch. The branch clears it on
    /// entry.
    /// </summary>
    private bool isNowItemBuying;
    /// <summary>
    /// Stand index reserved by GotoBuy. MeSetup sets it to -1.
    /// </summary>
    private int nowBuyStandindex;

    /// <summary>
    /// When true, the next arrival destroys the object before any other check.
    /// </summary>
    private bool isNowRunAway;

    void Start()
    {

    }
    void Update()
    {

    }

    /// <summary>
    /// Sets both the agent destination and myHoldPos, so the arrival test and the path target stay
    /// equal. Clip 1 starts with no crossfade.
    /// </summary>
    public void MoveToLand(Vector3 go_pos)
    {
        nvAgent.destination = go_pos;

        myHoldPos = go_pos;
        AniChange(1, 0.0f);

        if (Coru_HoldPosCheck != null)
        {
            StopCoroutine(Coru_HoldPosCheck);
            Coru_HoldPosCheck = null;
        }
        Coru_HoldPosCheck = HoldPosCheck();
        StartCoroutine(Coru_HoldPosCheck);
    }

    IEnumerator HoldPosCheck()
    {
        // The stopping distance of 1.9 is under the 2-unit arrival test below, so an agent that
        // has halted still counts as arrived.
        nvAgent.stoppingDistance = 1.9f;

        while (true)
        {
            yield return new WaitForSeconds(0.2f);
            float now_distance = Vector3.Distance(tr.position, myHoldPos);

            if (now_distance < 2)
            {
                if (isNowRunAway)
                {
                    Destroy(gameObject);
                    yield break;
                }
                else if (isNowItemBuying)
                {
                    // Clearing this first means a later arrival takes the route path unless
                    // GotoBuy sets the flag again.
                    isNowItemBuying = false;
                    if (Single.Instance.townManager.standInfo[nowBuyStandindex].mySellItemID == -1)
                    {//살거 없음
                        // The handle is cleared before NoItem because NoItem reaches MoveToLand,
                        // which would otherwise stop this loop while it is still running. This
                        // loop then ends by itself.
                        Coru_HoldPosCheck = null;
                        NoItem();

                        yield break;
                    }
                    //구매의사 발생
                    if (Random.Range(0, 3) > 0)//구매대화
                    {
                        // Random.Range(0, 3) returns 0, 1 or 2, so this talk runs in two cases out
                        // of three. Otherwise the price check follows at once.
                        AniChange(7, 0.2f);

                        if (Coru_FrameTalking != null)
                        {
                            StopCoroutine(Coru_FrameTalking);
                            Coru_FrameTalking = null;
                        }
                        // Values 0 to 3 map to text rows 45 to 48.
                        int talk_type = Random.Range(0, 4);
                        int talk_num = 0;
                        switch (talk_type)
                        {
                            case 0:
                                talk_num = 45;
                                break;
                            case 1:
                                talk_num = 46;
                                break;
                            case 2:
                                talk_num = 47;
                                break;
                            case 3:
                                talk_num = 48;
                                break;
                        }
                        if (Coru_FrameTalking != null)
                        {
                            StopCoroutine(Coru_FrameTalking);
                            Coru_FrameTalking = null;
                        }
                        Coru_FrameTalking = FrameTalking(talk_num);
                        StartCoroutine(Coru_FrameTalking);

                        // The stand can sell its item during this 3-second wait, which is why the
                        // item is read again below.
                        yield return new WaitForSeconds(3);
                    }

                    // Clear the handle before leaving, so the loop that NoItem, ItemBuy or
                    // Costly starts through MoveToLand keeps its own.
                    Coru_HoldPosCheck = null;
                    if (Single.Instance.townManager.standInfo[nowBuyStandindex].mySellItemID == -1)
                    {//대화중에 팔림
                        NoItem();
                    }
                    else
                    {
                        // The stand's price grade, lowered by the player's level in skill slot 5.
                        int my_grade = Single.Instance.townManager.standInfo[nowBuyStandindex].priceGrade;

                        if (Single.Instance.gameManager.pcSkillLevel[5] > 0)
                        {
                            my_grade -= Single.Instance.gameManager.pcSkillLevel[5];
                        }

                        // Random.Range(0, 9) returns 0 to 8. With grade 4 the NPC buys on rolls 5
                        // to 8, 4 times in 9. With grade 4 and skill level 2 the grade becomes 2,
                        // so rolls 3 to 8 buy, 6 times in 9. A grade of 8 or more never buys, and
                        // a negative grade always buys.
                        if (my_grade < Random.Range(0, 9))//착한사람
                        {
                            ItemBuy();
                        }
                        else//비싸다
                        {
                            Costly();
                        }
                    }

                    yield break;
                }
                else
                {
                    // This branch runs at an exit point or at the last route entry. Testing
                    // nextGoalPoint + 1 here keeps every later increment of nextGoalPoint inside
                    // myWay. The town manager's slots are cleared before Destroy.
                    if (IsDestroyPoint(myWay[nextGoalPoint]) || nextGoalPoint + 1 >= myWay.Length)
                    {//소멸
                        AniChange(0, 0.2f);
                        isNowMove = false;

                        Coru_HoldPosCheck = null;
                        Single.Instance.townManager.passerbyHuman[myPasserbyNum] = null;
                        Single.Instance.townManager.passerbyHumanAction[myPasserbyNum] = null;
                        Destroy(gameObject);
                        yield break;
                    }

                    if (IsBuyItemPoint(myWay[nextGoalPoint]))//판매구역
                    {
                        // Returns -1 when no stand has an item, and the NPC then walks on.
                        int sell_stand_num = Single.Instance.townManager.SellItemHaveIndex();

                        if (sell_stand_num > -1)
                        {
                            // Values 0 to 3 are equally likely. A roll of 2 means buy, 3 means
                            // browse, and 0 or 1 means walk on unless skill 4 upgrades the roll.
                            int visit_rate = Random.Range(0, 4);

                            if (visit_rate == 0 || visit_rate == 1)
                            {
                                if (Single.Instance.gameManager.pcSkillLevel[4] > 0)
                                {
                                    // Each skill level adds 30 points against a roll of 1 to 100.
                                    // Level 2 gives 60, which succeeds on rolls 1 to 59. Level 4
                                    // gives 120 and always succeeds. After a success, the roll
                                    // below picks buyer on 1 to 49 and browser otherwise.
                                    int success_rate = 30 * Single.Instance.gameManager.pcSkillLevel[4];

                                    if (success_rate > Random.Range(1, 101))
                                    {
                                        if (50 > Random.Range(1, 101))
                                        {
                                            visit_rate = 2;
                                        }
                                        else
                                        {
                                            visit_rate = 3;
                                        }
                                    }
                                }
                            }


                            if (visit_rate == 2)//구매자
                            {
                                // Control passes to Buyidle, which faces the stand. This loop ends
                                // here, so its handle is cleared.
                                isNowMove = false;

                                if (Coru_BuyIdle != null)
                                {
                                    StopCoroutine(Coru_BuyIdle);
                                    Coru_BuyIdle = null;
                                }
                                Coru_BuyIdle = Buyidle(Single.Instance.townManager.standInfo[sell_stand_num].gameObject.transform.position);
                                StartCoroutine(Coru_BuyIdle);

                                Coru_HoldPosCheck = null;
                                yield break;
                            }
                            else if (visit_rate == 3)//구경
                            {
                                // GotoBuy starts a new loop through MoveToLand, so this one is
                                // cleared and ends.
                                Coru_HoldPosCheck = null;
                                GotoBuy();

                                yield break;
                            }
                        }

                        // Walks on to the next route point. The check above keeps this index in
                        // range.
                        nextGoalPoint += 1;
                        myHoldPos = Single.Instance.townManager.movePoint[myWay[nextGoalPoint]];
                        nvAgent.destination = myHoldPos;
                    }
                    else//루틴이동
                    {
                        nextGoalPoint += 1;
                        myHoldPos = Single.Instance.townManager.movePoint[myWay[nextGoalPoint]];
                        nvAgent.destination = myHoldPos;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Call once per NPC after myWay is set. The method adds components every time it runs. Order
    /// matters: the talk frame must exist before the Find calls, the clips before any AniChange,
    /// and the agent before MoveToLand at the end.
    /// </summary>
    public void MeSetup()
    {
        isNowRunAway = false;
        isNowItemBuying = false;
        nowBuyStandindex = -1;
        Coru_BuyIdle = null;

        nextGoalPoint = 1;

        myGaolPos = Single.Instance.townManager.movePoint[myWay[nextGoalPoint]];

        meaninglessTalkcount = 0;

        Coru_FrameTalking = null;
        isNowFrameTalking = false;

        gameObject.tag = "PasserbyHuman";

        CapsuleCollider my_select_col = gameObject.AddComponent<CapsuleCollider>();
        my_select_col.isTrigger = true;
        my_select_col.center = new Vector3(0, 1, 0);
        my_select_col.height = 2;
        my_select_col.radius = 0.7f;


        isNowMove = false;

        isMoveToHoldObj = false;

        GameObject my_talk_frame = Instantiate(Single.Instance.gameManager.talkFrameOrg, gameObject.transform) as GameObject;
        my_talk_frame.transform.localPosition = new Vector3(0, 1, 0);

        // Unity names a copy after its source plus "(Clone)", so these paths resolve only when
        // talkFrameOrg is named UI_TalkFrame.
        talkFrameSprite = gameObject.transform.Find("UI_TalkFrame(Clone)/Sprite").gameObject;
        talkFrameLabel = gameObject.transform.Find("UI_TalkFrame(Clone)/Sprite/Label").gameObject.GetComponent<UILabel>();
        talkFrameNameLabel = gameObject.transform.Find("UI_TalkFrame(Clone)/Name_Label").gameObject.GetComponent<UILabel>();
        talkFrameSprite.SetActive(false);

        unitBase = GetComponent<UnitBaseInfo>();
        myAnimation = gameObject.AddComponent<Animation>();
        tr = GetComponent<Transform>();

        nvAgent = gameObject.AddComponent<NavMeshAgent>();
        // Each NPC gets its own walking speed between 1.5 and 2.0.
        nvAgent.speed = Random.Range(1.5f, 2.0f);
        nvAgent.angularSpeed = 1200.0f;

        for (int i = 0; i < Single.Instance.gameManager.npcAniClips.Length; i++)
        {
            myAnimation.AddClip(Single.Instance.gameManager.npcAniClips[i], Single.Instance.gameManager.npcAniClips[i].name);
        }
        animations = Single.Instance.gameManager.npcAniClips;

        nowAniClipNum = -1;

        MoveToLand(myGaolPos);
    }

    /// <summary>
    /// Needs talkFrameNameLabel, so it must run after MeSetup. Type 2 reads row 304 rather than
    /// 303.
    /// </summary>
    public void MyNameSetup()
    {
        

        switch(myPasserbyType)
        {
            case 0:
                myName = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][301];
                break;
            case 1:
                myName = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][302];
                break;
            case 2:
                myName = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][304];
                break;
            default:
                myName = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][301];
                break;
        }

        talkFrameNameLabel.text = myName;
    }

    /// <summary>
    /// -1 stops all clips. Any other value crossfades over `time` seconds to that index in the
    /// shared npcAniClips list, which MeSetup copied into animations.
    /// </summary>
    public void AniChange(int num, float time)
    {
        if (num == -1)
        {
            myAnimation.Stop();
            return;
        }

        myAnimation.CrossFade(animations[num].name, time);

        nowAniClipNum = num;
    }

    //============================================================================================================행인 직접 조작

    public void MeaninglessCall()
    {
        // Checks run in order: busy, slave info, battle info, then the talk cap. Only the last
        // path sets the busy flag.
        if (isNowFrameTalking)
        {
            return;
        }

        if (isHaveSlave)//부하있음
        {
            SlaveInfoTalking();

            return;
        }

        if (isHaveBattle)
        {
            BattleInfoTalking();

            return;
        }


        if (meaninglessTalkcount >= 5)
        {
            return;
        }

        isNowFrameTalking = true;

        int talk_num = 0;

        // The first two talks use rows 0 to 5, the third and fourth use 6 to 9, and the fifth uses
        // 10 to 12. The cap above stops a sixth.
        switch (meaninglessTalkcount)
        {
            case 0:
                talk_num = Random.Range(0, 6);
                break;
            case 1:
                talk_num = Random.Range(0, 6);
                break;
            case 2:
                talk_num = Random.Range(6, 10);
                break;
            case 3:
                talk_num = Random.Range(6, 10);
                break;
            case 4:
                talk_num = Random.Range(10, 13);
                break;
        }
        meaninglessTalkcount += 1;

        if (Coru_FrameTalking != null)
        {
            StopCoroutine(Coru_FrameTalking);
            Coru_FrameTalking = null;
        }
        Coru_FrameTalking = FrameTalking(talk_num);
        StartCoroutine(Coru_FrameTalking);
    }

    /// <summary>
    /// Shows text row talk_num for the current language and hides it after 2.5 seconds. It then
    /// clears the busy flag and its own handle. When a newer talk stops it early, the bubble stays
    /// visible and the new text replaces the old.
    /// </summary>
    IEnumerator FrameTalking(int talk_num)
    {
        talkFrameSprite.SetActive(true);
        talkFrameLabel.text = Single.Instance.textData.passerbyMeaninglessTalk[Single.Instance.gameManager.nowLanguageType][talk_num];

        Single.Instance.soundManager.MessagePopupSoundOn();

        yield return new WaitForSeconds(2.5f);
        talkFrameSprite.SetActive(false);

        isNowFrameTalking = false;
        Coru_FrameTalking = null;

        yield return null;
    }



    //============================================================================================================정보상 정보가진 인간

    public void MeaninglessCallToSlave()//맞짱 뜸
    {
        // Requires mySlaveAction to be assigned.
        mySlaveAction.MeaninglessCall();
    }

    public void GoToTownPosToSlave(Vector3 go_pos, int your_num)
    {
        mySlaveAction.GoTownPos(go_pos, your_num);
    }

    void SlaveInfoTalking()
    {
        // Rows 17 to 19. Afterwards the town manager gets code 100 with this NPC's index and
        // position.
        int talk_num = Random.Range(17, 20);

        if (Coru_FrameTalking != null)
        {
            StopCoroutine(Coru_FrameTalking);
            Coru_FrameTalking = null;
        }
        Coru_FrameTalking = FrameTalking(talk_num);
        StartCoroutine(Coru_FrameTalking);

        Single.Instance.townManager.OnceTalkChange(myPasserbyNum);
        Single.Instance.townManager.CallToMe(100, myPasserbyNum, transform.position);

        // Setting the destination to its own position halts the agent. Stopping the arrival loop
        // keeps the NPC waiting until WalkAgain resumes it.
        nvAgent.destination = transform.position;
        if (Coru_HoldPosCheck != null)
        {
            StopCoroutine(Coru_HoldPosCheck);
            Coru_HoldPosCheck = null;
        }

        AniChange(0, 0.2f);
    }

    /// <summary>
    /// Walks on to myHoldPos, the point it was heading for when it stopped to talk.
    /// </summary>
    public void WalkAgain()
    {
        MoveToLand(myHoldPos);
    }
    public void OnceTalkCalcle()
    {
        // Resumes the walk first, then shows a talk from rows 23 to 25.
        WalkAgain();

        int talk_num = Random.Range(23, 26);

        if (Coru_FrameTalking != null)
        {
            StopCoroutine(Coru_FrameTalking);
            Coru_FrameTalking = null;
        }
        Coru_FrameTalking = FrameTalking(talk_num);
        StartCoroutine(Coru_FrameTalking);
    }

    public void SlaveSelled()
    {
        // Clearing the flag sends the next click to the ordinary talk path.
        isHaveSlave = false;

        WalkAgain();

        int talk_num = Random.Range(29, 33);

        if (Coru_FrameTalking != null)
        {
            StopCoroutine(Coru_FrameTalking);
            Coru_FrameTalking = null;
        }
        Coru_FrameTalking = FrameTalking(talk_num);
        StartCoroutine(Coru_FrameTalking);
    }

    //============================================================================================================공방 정보가진 인간

    public void BattleInfoJoined()
    {
        // Clearing the flag sends the next click to the ordinary talk path. The NPC then walks on
        // with a talk from rows 39 to 41.
        isHaveBattle = false;

        WalkAgain();

        int talk_num = Random.Range(39, 42);

        if (Coru_FrameTalking != null)
        {
            StopCoroutine(Coru_FrameTalking);
            Coru_FrameTalking = null;
        }
        Coru_FrameTalking = FrameTalking(talk_num);
        StartCoroutine(Coru_FrameTalking);
    }


    //============================================================================================================구매

    IEnumerator Buyidle(Vector3 look_point)
    {
        // Plays clip 7 facing the stand for 4 seconds with a talk from rows 42 to 44. It then
        // either goes to buy or leaves, with even odds.
        AniChange(7, 0.2f);
        transform.LookAt(look_point);

        if (Coru_FrameTalking != null)
        {
            StopCoroutine(Coru_FrameTalking);
            Coru_FrameTalking = null;
        }
        int talk_type = Random.Range(0, 3);
        int talk_num = 0;
        switch (talk_type)
        {
            case 0:
                talk_num = 42;
                break;
            case 1:
                talk_num = 43;
                break;
            case 2:
                talk_num = 44;
                break;
        }
        if (Coru_FrameTalking != null)
        {
            StopCoroutine(Coru_FrameTalking);
            Coru_FrameTalking = null;
        }
        Coru_FrameTalking = FrameTalking(talk_num);
        StartCoroutine(Coru_FrameTalking);

        yield return new WaitForSeconds(4);

        AniChange(1, 0.2f);

        if (Random.Range(0, 2) > 0)
        {
            GotoBuy();
        }
        else
        {//출구로 이동
            if (Coru_FrameTalking != null)
            {
                StopCoroutine(Coru_FrameTalking);
                Coru_FrameTalking = null;
            }
            int get_talk_type = Random.Range(0, 3);
            int get_talk_num = 0;
            switch (get_talk_type)
            {
                case 0:
                    get_talk_num = 57;
                    break;
                case 1:
                    get_talk_num = 58;
                    break;
                case 2:
                    get_talk_num = 59;
                    break;
            }
            if (Coru_FrameTalking != null)
            {
                StopCoroutine(Coru_FrameTalking);
                Coru_FrameTalking = null;
            }
            Coru_FrameTalking = FrameTalking(get_talk_num);
            StartCoroutine(Coru_FrameTalking);

            // Stays in range because the buy branch of HoldPosCheck runs only when myWay has
            // another entry.
            nextGoalPoint += 1;
            MoveToLand(Single.Instance.townManager.movePoint[myWay[nextGoalPoint]]);
        }

        yield return null;
    }

    void GotoBuy()
    {
        //구매점으로 이동
        int stand_num = Single.Instance.townManager.GetRanReservation();
        // A negative index means no stand could be reserved, so the NPC walks on. Otherwise the
        // buying flag makes the arrival at the stand enter the buying branch.
        if (stand_num < 0)
        {
            nextGoalPoint += 1;
            MoveToLand(Single.Instance.townManager.movePoint[myWay[nextGoalPoint]]);
        }
        else
        {
            isNowItemBuying = true;
            nowBuyStandindex = stand_num;
            MoveToLand(Single.Instance.townManager.standInfo[nowBuyStandindex].gameObject.transform.position);
        }
    }


    void ItemBuy()
    {
        // The stand reservation is released on all three outcomes: buy, too costly, or no item.
        Single.Instance.townManager.isStandReservation[nowBuyStandindex] = false;
        Single.Instance.soundManager.GetGoldSoundOn();
        int sell_price = Single.Instance.townManager.standInfo[nowBuyStandindex].mySellItemPrice;

        // The price is raised by sellPriceAddRate. With price 100 and rate 0.25 this gives 125.
        // The int cast truncates, so a rate of 0.333 gives 133.
        sell_price = sell_price + (int)(sell_price * Single.Instance.townManager.sellPriceAddRate);

        Single.Instance.gameManager.HaveGoldChange(sell_price);
        Single.Instance.townManager.standInfo[nowBuyStandindex].ItemSellCall();

        nextGoalPoint += 1;
        MoveToLand(Single.Instance.townManager.movePoint[myWay[nextGoalPoint]]);
    }

    void Costly()
    {
        // Releases the stand, shows a complaint from rows 49 to 52, and walks on.
        Single.Instance.townManager.isStandReservation[nowBuyStandindex] = false;

        if (Coru_FrameTalking != null)
        {
            StopCoroutine(Coru_FrameTalking);
            Coru_FrameTalking = null;
        }
        int talk_type = Random.Range(0, 4);
        int talk_num = 0;
        switch (talk_type)
        {
            case 0:
                talk_num = 49;
                break;
            case 1:
                talk_num = 50;
                break;
            case 2:
                talk_num = 51;
                break;
            case 3:
                talk_num = 52;
                break;
        }
        if (Coru_FrameTalking != null)
        {
            StopCoroutine(Coru_FrameTalking);
            Coru_FrameTalking = null;
        }
        Coru_FrameTalking = FrameTalking(talk_num);
        StartCoroutine(Coru_FrameTalking);

        nextGoalPoint += 1;
        MoveToLand(Single.Instance.townManager.movePoint[myWay[nextGoalPoint]]);
    }

    void NoItem()
    {
        // Releases the stand, shows a talk from rows 53 to 56, and walks on.
        Single.Instance.townManager.isStandReservation[nowBuyStandindex] = false;

        if (Coru_FrameTalking != null)
        {
            StopCoroutine(Coru_FrameTalking);
            Coru_FrameTalking = null;
        }
        int talk_type = Random.Range(0, 4);
        int talk_num = 0;
        switch (talk_type)
        {
            case 0:
                talk_num = 53;
                break;
            case 1:
                talk_num = 54;
                break;
            case 2:
                talk_num = 55;
                break;
            case 3:
                talk_num = 56;
                break;
        }
        if (Coru_FrameTalking != null)
        {
            StopCoroutine(Coru_FrameTalking);
            Coru_FrameTalking = null;
        }
        Coru_FrameTalking = FrameTalking(talk_num);
        StartCoroutine(Coru_FrameTalking);

        nextGoalPoint += 1;
        MoveToLand(Single.Instance.townManager.movePoint[myWay[nextGoalPoint]]);
    }

    //============================================================================================================무관 정위치 정보얻기
    void BattleInfoTalking()
    {
        // Same as SlaveInfoTalking, but uses rows 33 to 35 and town-manager code 101.
        int talk_num = Random.Range(33, 36);

        if (Coru_FrameTalking != null)
        {
            StopCoroutine(Coru_FrameTalking);
            Coru_FrameTalking = null;
        }
        Coru_FrameTalking = FrameTalking(talk_num);
        StartCoroutine(Coru_FrameTalking);

        Single.Instance.townManager.OnceTalkChange(myPasserbyNum);
        Single.Instance.townManager.CallToMe(101, myPasserbyNum, transform.position);

        nvAgent.destination = transform.position;
        if (Coru_HoldPosCheck != null)
        {
            StopCoroutine(Coru_HoldPosCheck);
            Coru_HoldPosCheck = null;
        }

        AniChange(0, 0.2f);
    }



    //============================================================================================================
    bool IsBuyItemPoint(int num)
    {
        // Route point ids 6, 7, 8 and 16 to 21 make HoldPosCheck try the buying logic.
        bool is_point = false;

        if (num == 6 || //잡화점
            num == 16 || num == 18 || num == 17 || num == 7 ||//식당
            num == 8 || num == 19 || num == 20 || num == 21)//무기상점
        {
            is_point = true;
        }

        return is_point;
    }

    bool IsDestroyPoint(int num)
    {
        // Route point ids 0 to 5 and 9 to 12 end the walk in HoldPosCheck.
        bool is_point = false;

        if (num == 0 || num == 1 || num == 2 || num == 3 || num == 4 || num == 5
             || num == 9 || num == 10 || num == 11 || num == 12)
        {
            is_point = true;
        }

        return is_point;
    }

    public void RunAway(Vector3 move_point)
    {
        // Switches to clip 2 at speed 3.5. HoldPosCheck then judges arrival at move_point like any
        // other target.
        AniChange(2, 0.2f);
        nvAgent.speed = 3.5f;
        nvAgent.angularSpeed = 1200.0f;

        MoveToLand(move_point);
    }
    //============================================================================================================
}
