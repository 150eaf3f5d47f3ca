/*
 * Runs a subordinate or mercenary NPC. MeSetup builds its collider, name bubble, animation and
 * NavMeshAgent and picks a name index not held in gameManager.slaveName. MeaninglessCall answers
 * player clicks: it shows a timed bubble through FrameTalking, or it passes the model data and
 * name to the player's action component. MeHired, GoTownPos and GoToLand each switch the agent to
 * speed 3.5 and clip 2. GoTownPos and GoToLand also start distance polls that destroy the object
 * or switch to clip 0 on arrival. FrameTalking owns the bubble and clears both the busy flag and
 * its handle when it ends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.AI;

public class PasserbySlaveAction : MonoBehaviour
{
    [Header("기본 정보")]
    public UnitBaseInfo unitBase;

    [Header("애니메이션")]
    public Animation myAnimation;
    public AnimationClip[] animations;
    private int nowAniClipNum;

    [Header("TR 캐싱")]
    public Transform tr;
    public NavMeshAgent nvAgent;

    [Header("그림자")]
    public GameObject myShadow;

    public bool isNowMove;
    private Vector3 myHoldPos;
    IEnumerator Coru_HoldPosCheck;

    /// <summary>
    /// Target followed by HoldPosCheck.
    /// </summary>
    public Transform myMasterTR;
    public int myMasterNum;
    public bool isHired;

    GameObject talkFrameSprite;
    UILabel talkFrameLabel;
    UILabel talkFrameNameLabel;

    private bool isNowFrameTalking;
    IEnumerator Coru_FrameTalking;

    private Vector3 goTownPos;
    private Vector3 goLandPos;

    /// <summary>
    /// Entry 0 serves as the grade in BuyStateChange.
    /// </summary>
    public int[] myStateData;
    public int myNameNum;
    public int[] myModelData;

    public int myType;//0 부하 1 용병

    public int buyType;//0이면 사는중아님 1 선지급비용, 2 거래비용
    public bool isNowBuy;
    /// <summary>
    /// Written to resourceManager.nowTalkPubMNum when a buyable mercenary is clicked.
    /// </summary>
    public int myNum;

    void Start()
    {

    }
    void Update()
    {

    }

    /// <summary>
    /// Checks once a second. Within 1.5 units the NPC idles, and beyond 2.0 it repaths to the
    /// target. Between 1.5 and 2.0 it keeps its current state, so it does not switch back and forth
    /// near the edge.
    /// </summary>
    IEnumerator HoldPosCheck()
    {
        nvAgent.stoppingDistance = 0.7f;
        nvAgent.destination = myMasterTR.position;
        AniChange(1, 0.2f);
        isNowMove = true;
        while (true)
        {
            yield return new WaitForSeconds(1.0f);

            if (myMasterTR.gameObject != null)
            {
                float now_distance = Vector3.Distance(tr.position, myMasterTR.position);

                if (now_distance < 1.5f)
                {
                    AniChange(0, 0.2f);
                    isNowMove = false;
                }
                else if (now_distance > 2.0f)
                {
                    if (nvAgent.isOnNavMesh)
                    {
                        nvAgent.destination = myMasterTR.position;
                    }
                    AniChange(1, 0.2f);
                    isNowMove = true;
                }
            }
        }
    }

    /// <summary>
    /// my_grade picks the name color only for type 0. Type 1 always uses gradeColor[0].
    /// </summary>
    public void MeSetup(int my_grade, int my_type, int buy_type, int my_num)
    {
        myNum = my_num;

        isNowBuy = false;
        myType = my_type;
        buyType = buy_type;

        isHired = false;

        gameObject.tag = "HideMercenary";
        goTownPos = Vector3.zero;

        CapsuleCollider my_select_col = gameObject.AddComponent<CapsuleCollider>();
        my_select_col.isTrigger = true;
        my_select_col.center = new Vector3(0, 1, 0);
        my_select_col.height = 2;
        my_select_col.radius = 0.7f;


        isNowMove = false;

        GameObject my_talk_frame = Instantiate(Single.Instance.gameManager.talkFrameOrg, gameObject.transform) as GameObject;
        my_talk_frame.transform.localPosition = new Vector3(0, 1, 0);

        talkFrameSprite = gameObject.transform.Find("UI_TalkFrame(Clone)/Sprite").gameObject;
        talkFrameLabel = gameObject.transform.Find("UI_TalkFrame(Clone)/Sprite/Label").gameObject.GetComponent<UILabel>();
        talkFrameNameLabel = gameObject.transform.Find("UI_TalkFrame(Clone)/Name_Label").gameObject.GetComponent<UILabel>();

        switch(myType)
        {
            case 0:
                int my_name = Random.Range(92, 101);//92~100
                talkFrameNameLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][my_name];
                talkFrameNameLabel.color = Single.Instance.gameData.gradeColor[my_grade];
                break;
            case 1:
                talkFrameNameLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][805];
                talkFrameNameLabel.color = Single.Instance.gameData.gradeColor[0];
                break;
        }
        
        talkFrameSprite.SetActive(false);

        // Starts at a random index from 0 to 49 and steps forward, wrapping from 49 to 0, until it
        // finds an index absent from the 12 slaveName entries. For example, if 48 and 49 are
        // taken, a start of 48 ends at 0. At most 12 of the 50 indices can be taken, so the loop
        // always ends.
        int random_num = Random.Range(0, 50);

        bool loop = true;
        while (loop)
        {
            bool is_name_use = false;
            for (int i = 0; i < 12; i++)
            {
                if (random_num == Single.Instance.gameManager.slaveName[i])
                {
                    is_name_use = true;
                }
            }

            if (is_name_use == false)
            {
                loop = false;
                myNameNum = random_num;
            }
            else
            {
                random_num += 1;
                if (random_num > 49)
                {
                    random_num = 0;
                }
            }
        }

        unitBase = GetComponent<UnitBaseInfo>();
        myAnimation = gameObject.AddComponent<Animation>();
        tr = GetComponent<Transform>();

        nvAgent = gameObject.AddComponent<NavMeshAgent>();
        nvAgent.speed = 1.5f;
        nvAgent.angularSpeed = 1200.0f;

        for (int i = 0; i < Single.Instance.gameManager.npcAniClips.Length; i++)
        {
            myAnimation.AddClip(Single.Instance.gameManager.npcAniClips[i], Single.Instance.gameManager.npcAniClips[i].name);
        }
        animations = Single.Instance.gameManager.npcAniClips;
        nowAniClipNum = -1;
        // Runs after the clips are added, because AniChange looks up animations by index.
        AniChange(0, 0.2f);
    }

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
    //============================================================================================================부하 직접 조작
    public void MeaninglessSelectCall(int talk_num)
    {
        // Skips the busy flag, but replaces the bubble showing through the handle.
        if (Coru_FrameTalking != null)
        {
            StopCoroutine(Coru_FrameTalking);
            Coru_FrameTalking = null;
        }
        Coru_FrameTalking = FrameTalking(talk_num);
        StartCoroutine(Coru_FrameTalking);
    }
    public void MeaninglessCall()
    {
        // A buyable mercenary sends the player to it with code 201 and clears the busy flag at
        // once, since no bubble is shown. A mercenary that is not buyable talks from rows 0 to 4.
        // Other types talk from rows 13 to 16 and send the player with code 200.
        if (isNowFrameTalking)
        {
            return;
        }

        isNowFrameTalking = true;

        int talk_num = Random.Range(13, 17);

        if (Coru_FrameTalking != null)
        {
            StopCoroutine(Coru_FrameTalking);
            Coru_FrameTalking = null;
        }

        if (myType == 1)//용병
        {
            if (isNowBuy)//용병 직접 부르기----------------------구매가능
            {
                Single.Instance.resourceManager.nowTalkPubMNum = myNum;

                Single.Instance.gameManager.pcAction.nowOnceTalkingModelData = myModelData;
                Single.Instance.gameManager.pcAction.nowOnceTalkingName = Single.Instance.textData.mercenaryName[Single.Instance.gameManager.nowLanguageType][myNameNum];
                Single.Instance.gameManager.pcAction.MoveToObj(201, 0, transform.position);
                Single.Instance.resourceManager.isNowPub = true;
                isNowFrameTalking = false;
            }
            else
            {
                int my_talk = Random.Range(0, 5);

                Coru_FrameTalking = FrameTalking(my_talk);
                StartCoroutine(Coru_FrameTalking);
            }
        }
        else
        {
            Coru_FrameTalking = FrameTalking(talk_num);
            StartCoroutine(Coru_FrameTalking);

            Single.Instance.gameManager.pcAction.nowOnceTalkingModelData = myModelData;
            Single.Instance.gameManager.pcAction.nowOnceTalkingName = Single.Instance.textData.mercenaryName[Single.Instance.gameManager.nowLanguageType][myNameNum];

            Single.Instance.gameManager.pcAction.MoveToObj(200, 0, transform.position);
        }
    }

    /// <summary>
    /// Shows text row talk_num for 2.5 seconds, then clears the busy flag and its own handle.
    /// </summary>
    IEnumerator FrameTalking(int talk_num)
    {
        talkFrameSprite.SetActive(true);

        Single.Instance.soundManager.MessagePopupSoundOn();
        talkFrameLabel.text = Single.Instance.textData.passerbyMeaninglessTalk[Single.Instance.gameManager.nowLanguageType][talk_num];

        yield return new WaitForSeconds(2.5f);
        talkFrameSprite.SetActive(false);

        isNowFrameTalking = false;
        Coru_FrameTalking = null;

        yield return null;
    }


    /// <summary>
    /// Runs to run_point at speed 3.5. No arrival check is started here.
    /// </summary>
    public void MeHired(Vector3 run_point)
    {
        nvAgent.speed = 3.5f;
        nvAgent.stoppingDistance = 0.1f;
        nvAgent.destination = run_point;
        AniChange(2, 0.2f);

        if (Coru_FrameTalking != null)
        {
            StopCoroutine(Coru_FrameTalking);
            Coru_FrameTalking = null;
        }
        int talk_num = Random.Range(96, 99);
        Coru_FrameTalking = FrameTalking(talk_num);
        StartCoroutine(Coru_FrameTalking);
    }

    public void GoTownPos(Vector3 go_pos, int my_num)
    {
        // Stored so GoTownPosCheck can measure against it. The follow loop is stopped first so it
        // cannot repath the agent to its target.
        goTownPos = go_pos;

        if (Coru_HoldPosCheck != null)
        {
            StopCoroutine(Coru_HoldPosCheck);
            Coru_HoldPosCheck = null;
        }

        nvAgent.speed = 3.5f;
        nvAgent.stoppingDistance = 0.1f;
        nvAgent.destination = go_pos;
        AniChange(2, 0.2f);

        if (Coru_FrameTalking != null)
        {
            StopCoroutine(Coru_FrameTalking);
            Coru_FrameTalking = null;
        }
        int talk_num = Random.Range(26, 29);
        Coru_FrameTalking = FrameTalking(talk_num);
        StartCoroutine(Coru_FrameTalking);

        StartCoroutine(GoTownPosCheck(my_num));
    }

    IEnumerator GoTownPosCheck(int my_num)
    {
        while (true)
        {
            yield return new WaitForSeconds(0.2f);

            float now_distance = Vector3.Distance(tr.position, goTownPos);

            // Just over the 0.1 stopping distance, so the halted agent counts as arrived.
            if (now_distance < 0.2f)
            {
                Destroy(gameObject);
            }
        }
    }

    public void UIInfoNameChange(string s_name)
    {
        talkFrameNameLabel.text = s_name;
    }

    public void GoToLand(Vector3 go_pos)
    {
        // Stored for GoLandPosCheck. Unlike the other movers, this one also hides a visible bubble
        // and clears the busy flag.
        goLandPos = go_pos;

        nvAgent.speed = 3.5f;
        nvAgent.stoppingDistance = 0.3f;
        nvAgent.destination = go_pos;
        AniChange(2, 0.2f);

        if (Coru_FrameTalking != null)
        {
            StopCoroutine(Coru_FrameTalking);
            Coru_FrameTalking = null;
            talkFrameSprite.SetActive(false);
            isNowFrameTalking = false;
        }
        StartCoroutine(GoLandPosCheck());
    }

    IEnumerator GoLandPosCheck()
    {
        bool is_go = true;

        while (is_go)
        {
            yield return new WaitForSeconds(0.2f);

            float now_distance = Vector3.Distance(tr.position, goLandPos);

            // Just over the 0.3 stopping distance, so the halted agent counts as arrived.
            if (now_distance < 0.4f)
            {
                AniChange(0, 0.2f);
            }
        }

        yield return null;
    }

    public void Meaningless(int talk_num)
    {
        if (Coru_FrameTalking != null)
        {
            StopCoroutine(Coru_FrameTalking);
            Coru_FrameTalking = null;
        }

        Coru_FrameTalking = FrameTalking(talk_num);
        StartCoroutine(Coru_FrameTalking);
    }

    /// <summary>
    /// Marks the mercenary as buyable. Grade myStateData[0] picks both the name row (809 + grade,
    /// so grade 2 gives row 811) and the color.
    /// </summary>
    public void BuyStateChange()
    {
        isNowBuy = true;
        talkFrameNameLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][809 + myStateData[0]];
        
        talkFrameNameLabel.color = Single.Instance.gameData.gradeColor[myStateData[0]];
    }
}
