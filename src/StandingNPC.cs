/*
 * Drives a stationary NPC. On Start it adds a trigger capsule and an Animation component, attaches
 * a talk-bubble prefab clone as a child, and sets the bubble's name text and colour from
 * myNameType. It then launches one looping idle coroutine chosen by baseActionType. Speech bubbles
 * run as a coroutine held in Coru_FrameTalking, so each new bubble stops the previous one before
 * starting. isNowFrameTalking keeps MeaninglessCall from cutting off a bubble it started itself.
 * Animation indices address the game manager's shared npcAniClips array, which is registered on
 * the Animation component by clip name so AniChange can cross-fade by index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StandingNPC : MonoBehaviour {

    [Header("이름표에 출력되는 이름==========================================")]
    public int myNameType;

    [Header("터치했을때 출력되는 말풍선==========================================")]
    public int myTalkType;

    [Header("기 본 동 작 타 입==========================================")]
    public int baseActionType;
    /// <summary>
    /// Handle of the running idle loop, kept so StartBaseAction can stop it before starting
    /// another.
    /// </summary>
    IEnumerator Coru_BaseAction;

    [Header("힛 이 펙 트==========================================")]
    public GameObject myHitEffObj;

    // 내 HitAction Script    
    public HitAction myTargetHitAction;

    /// <summary>
    /// Start overwrites this with a newly added Animation component, so any Inspector value is
    /// replaced.
    /// </summary>
    public Animation myAnimation;
    public AnimationClip[] animations;
    /// <summary>
    /// Holds the last index passed to AniChange other than -1, and starts at -1.
    /// </summary>
    int nowAniClipNum;

    private GameObject talkFrameSprite;
    private UILabel talkFrameLabel;
    private UILabel talkFrameNameLabel;
    /// <summary>
    /// MeaninglessCall sets this, and FrameTalking clears it after its 2.5 s display. While it is
    /// true, further MeaninglessCall calls are ignored.
    /// </summary>
    private bool isNowFrameTalking;
    /// <summary>
    /// Handle of the bubble coroutine. FrameTalking nulls it when it ends, so a finished coroutine
    /// is never stopped.
    /// </summary>
    IEnumerator Coru_FrameTalking;

    private void Start() {

        // The trigger capsule spans local y 0 to 2 (center 1, height 2) with radius 0.7. Because
        // it is a trigger, it reports overlaps without blocking movement.
        CapsuleCollider myCapsuleCollider = gameObject.AddComponent<CapsuleCollider>();
        myCapsuleCollider.isTrigger = true;
        myCapsuleCollider.center = new Vector3(0f, 1f, 0f);
        myCapsuleCollider.height = 2f;
        myCapsuleCollider.radius = 0.7f;

        // The clone is parented to this NPC. The three Find paths below depend on the "(Clone)"
        // suffix Unity gives instantiated objects and on the prefab's child names.
        GameObject talkFrameClone = Instantiate(Single.Instance.gameManager.talkFrameOrg, gameObject.transform) as GameObject;
        talkFrameClone.transform.localPosition = new Vector3(0f, 1f, 0f);
        talkFrameSprite = transform.Find("UI_TalkFrame(Clone)/Sprite").gameObject;
        talkFrameLabel = transform.Find("UI_TalkFrame(Clone)/Sprite/Label").gameObject.GetComponent<UILabel>();
        talkFrameNameLabel = transform.Find("UI_TalkFrame(Clone)/Name_Label").gameObject.GetComponent<UILabel>();

        // Stays 0 when myNameType matches no case, so the label falls back to entry 0 of the text
        // table.
        int nameTextIndex = 0;

        // Cases 0, 1 and 12–15 use the first grade colour, and cases 2–11 use the fame colour.
        switch(myNameType) {

            case 0:
                nameTextIndex = 873;
                talkFrameNameLabel.color = Single.Instance.gameData.gradeColor[0];
                break;
            case 1:
                nameTextIndex = 874;
                talkFrameNameLabel.color = Single.Instance.gameData.gradeColor[0];
                break;
            case 2:
                nameTextIndex = 875;
                talkFrameNameLabel.color = Single.Instance.gameData.fameColor;
                break;
            case 3:
                nameTextIndex = 889;
                talkFrameNameLabel.color = Single.Instance.gameData.fameColor;
                break;
            case 4:
                nameTextIndex = 890;
                talkFrameNameLabel.color = Single.Instance.gameData.fameColor;
                break;
            case 5:
                nameTextIndex = 891;
                talkFrameNameLabel.color = Single.Instance.gameData.fameColor;
                break;
            case 6:
                nameTextIndex = 892;
                talkFrameNameLabel.color = Single.Instance.gameData.fameColor;
                break;
            case 7:
                nameTextIndex = 898;
                talkFrameNameLabel.color = Single.Instance.gameData.fameColor;
                break;
            case 8:
                nameTextIndex = 899;
                talkFrameNameLabel.color = Single.Instance.gameData.fameColor;
                break;
            case 9:
                nameTextIndex = 900;
                talkFrameNameLabel.color = Single.Instance.gameData.fameColor;
                break;
            case 10:
                nameTextIndex = 901;
                talkFrameNameLabel.color = Single.Instance.gameData.fameColor;
                break;
            case 11:
                nameTextIndex = 902;
                talkFrameNameLabel.color = Single.Instance.gameData.fameColor;
                break;
            case 12:
                nameTextIndex = 906;
                talkFrameNameLabel.color = Single.Instance.gameData.gradeColor[0];
                break;
            case 13:
                nameTextIndex = 909;
                talkFrameNameLabel.color = Single.Instance.gameData.gradeColor[0];
                break;
            case 14:
                nameTextIndex = 910;
                talkFrameNameLabel.color = Single.Instance.gameData.gradeColor[0];
                break;
            case 15:
                nameTextIndex = 949;
                talkFrameNameLabel.color = Single.Instance.gameData.gradeColor[0];
                break;

        }

        // Text tables are indexed first by the current language and then by entry. The name
        // therefore follows the language active at Start and is not refreshed here if the language
        // changes later.
        talkFrameNameLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][nameTextIndex];

        // The bubble stays hidden until FrameTalking shows it. Name_Label is a sibling of Sprite,
        // so the name remains visible.
        talkFrameSprite.SetActive(false);

        myAnimation = gameObject.AddComponent<Animation>();

        // Each clip is registered under its own name, and animations points at the same array, so
        // AniChange can address a state by animations[num].name.
        for(int i = 0; i < Single.Instance.gameManager.npcAniClips.Length; i++) {
            myAnimation.AddClip(Single.Instance.gameManager.npcAniClips[i], Single.Instance.gameManager.npcAniClips[i].name);
        }

        animations = Single.Instance.gameManager.npcAniClips;
        nowAniClipNum = -1;

        // Must run after the clips are added, because each base action cross-fades and sets speeds
        // on those named states before its first yield.
        StartBaseAction();

        // 첫 터치 촌장 대사
        if (myNameType == 2) {
            // Index 145 falls in none of MeaninglessCall's ranges. It is shown one second after
            // Start.
            StartCoroutine (FirstTalkCall(145));
        }

    }

    void Update()
    {
        
    }

        /// <summary>
        /// Passing -1 stops all clips and leaves nowAniClipNum unchanged. Any other index
        /// cross-fades to that clip over time seconds and records it, and must be a valid index
        /// into animations.
        /// </summary>
        public void AniChange(int num, float time)
    {

        if(num == -1) {
            myAnimation.Stop();
            return;
        }

        myAnimation.CrossFade(animations[num].name, time);
        nowAniClipNum = num;
    }

    /// <summary>
    /// Waits one second, then opens the bubble for talk_num. The trailing yield only ends the
    /// coroutine a frame later.
    /// </summary>
    IEnumerator FirstTalkCall (int talk_num) {

        yield return new WaitForSeconds (1f);
        MeaninglessSelectCall (talk_num);

        yield return null;
    }

    /// <summary>
    /// Starts a bubble for a given line without the isNowFrameTalking guard; one already running is
    /// stopped first.
    /// </summary>
    public void MeaninglessSelectCall(int talk_num) {
        
        // MeaninglessSelectCall never sets isNowFrameTalking, so MeaninglessCall can replace a
        // bubble started here. If this call replaces a MeaninglessCall bubble, the flag stays true
        // until the new FrameTalking clears it.
        if (Coru_FrameTalking != null) {
            StopCoroutine (Coru_FrameTalking);
            Coru_FrameTalking = null;
        }
        Coru_FrameTalking = FrameTalking (talk_num);
        StartCoroutine (Coru_FrameTalking);
    }

    /// <summary>
    /// Shows one random line chosen by myTalkType, unless a bubble started by this method is still
    /// on screen.
    /// </summary>
    public void MeaninglessCall() {

        if(isNowFrameTalking) {
            return;
        }

        isNowFrameTalking = true;

        int talk_num = 0;

        switch(myTalkType) {

            case 0:
                // Unity's integer Random.Range excludes the upper bound, so (142, 144) yields 142
                // or 143. The other cases follow the same rule; for example, (152, 155) gives 152,
                // 153 or 154.
                talk_num = Random.Range(142, 144);
                break;

            case 1:
                talk_num = 144;
                break;

            case 2:
                talk_num = Random.Range(146, 149);
                break;

            case 3:
                talk_num = Random.Range(149, 151);
                break;

            case 4:
                talk_num = Random.Range(152, 155);
                break;

            case 5:
                talk_num = Random.Range(155, 157);
                break;

            case 6:
                talk_num = Random.Range(157, 159);
                break;

            case 7:
                talk_num = Random.Range(159, 162);
                break;

            case 8:
                talk_num = Random.Range(159, 162);
                break;

            case 9:
                talk_num = Random.Range(162, 165);
                break;

            case 10:
                talk_num = Random.Range(165, 167);
                break;

            case 11:
                talk_num = Random.Range(165, 167);
                break;

            case 12:
                talk_num = Random.Range(167, 169);
                break;

            case 13:
                talk_num = Random.Range(169, 171);
                break;

            case 14:
                talk_num = Random.Range(171, 173);
                break;

            case 15:
                talk_num = Random.Range(173, 175);
                break;
        }

        // Only a bubble from MeaninglessSelectCall can still be running here. A bubble from this
        // method keeps isNowFrameTalking true, so the method returns early above.
        if (Coru_FrameTalking != null) {
            StopCoroutine (Coru_FrameTalking);
            Coru_FrameTalking = null;
        }
        
        Coru_FrameTalking = FrameTalking (talk_num);
        StartCoroutine (Coru_FrameTalking);
    }

    /// <summary>
    /// Shows the bubble with the chosen passerbyMeaninglessTalk line for 2.5 s and plays the popup
    /// sound. It then hides the bubble and clears both the guard flag and its own handle. If
    /// stopped early, this cleanup is skipped, but both callers immediately start a new
    /// FrameTalking that hides the sprite when it ends.
    /// </summary>
    IEnumerator FrameTalking(int talk_num) {

        talkFrameSprite.SetActive(true);
        Single.Instance.soundManager.MessagePopupSoundOn ();
        talkFrameLabel.text = Single.Instance.textData.passerbyMeaninglessTalk[Single.Instance.gameManager.nowLanguageType][talk_num];
        yield return new WaitForSeconds(2.5f);
        talkFrameSprite.SetActive(false);

        isNowFrameTalking = false;
        Coru_FrameTalking = null;

        yield return null;
    }

    /// <summary>
    /// Stops any running idle loop, then starts the one chosen by baseActionType.
    /// </summary>
    void StartBaseAction() {

        if (Coru_BaseAction != null) {
            StopCoroutine (Coru_BaseAction);
            Coru_BaseAction = null;
        }

        switch(baseActionType) {
            case 0:
                Coru_BaseAction = BaseAction_0 ();
                break;
            case 1:
                Coru_BaseAction = BaseAction_1 ();
                break;
            case 2:
                Coru_BaseAction = BaseAction_2 ();
                break;
        }

        StartCoroutine (Coru_BaseAction);
    }


    /// <summary>
    /// Idles on clip 0. At random intervals of 0.5–2 s it swings clip 9 or 16 with equal chance,
    /// calls HitCall and shows the hit effect at the swing's midpoint, then returns to clip 0.
    /// </summary>
    IEnumerator BaseAction_0 () {

        AniChange (0, 0.2f);

        // Speeds are stored on the named states and persist, so they are set once before the loop.
        myAnimation["TH Sword Melee Attack 01"].speed = 1.5f;
        myAnimation["TH Sword Melee Attack 02"].speed = 1.5f;
        myAnimation["Chop Tree"].speed = 1.5f;

        while(true) {
            yield return new WaitForSeconds (UnityEngine.Random.Range(0.5f, 2f));

            myHitEffObj.SetActive (false);
            // Random.Range(0, 2) gives 0 or 1, which maps to clip 9 or clip 16.
            int nextAniNum = Random.Range (0, 2);
            if (nextAniNum == 0) {
                nextAniNum = 9;
            } else {
                nextAniNum = 16;
            }
            AniChange (nextAniNum, 0.2f);

            // Dividing by 1.5 gives the playing time at speed 1.5. For example, a 1.2 s clip gives
            // waitTime 0.8, so the hit lands at 0.4 s and idle resumes at 0.8 s.
            float waitTime = animations[nextAniNum].length / 1.5f;

            yield return new WaitForSeconds (waitTime * 0.5f);
            myTargetHitAction.HitCall ();
            myHitEffObj.SetActive (true);

            yield return new WaitForSeconds (waitTime * 0.5f);
            AniChange (0, 0.2f);
        }
    }

    /// <summary>
    /// Runs the same cycle as BaseAction_0 but picks uniformly among clips 21, 22 and 23, since the
    /// upper bound is excluded.
    /// </summary>
    IEnumerator BaseAction_1 () {

        AniChange (0, 0.2f);

        myAnimation["Melee Right Attack 01"].speed = 1.5f;
        myAnimation["Melee Right Attack 02"].speed = 1.5f;
        myAnimation["Melee Right Attack 03"].speed = 1.5f;

        while(true) {
            yield return new WaitForSeconds (UnityEngine.Random.Range(0.5f, 2f));

            myHitEffObj.SetActive (false);
            int nextAniNum = Random.Range (21, 24);
            AniChange (nextAniNum, 0.2f);
            float waitTime = animations[nextAniNum].length / 1.5f;

            yield return new WaitForSeconds (waitTime * 0.5f);
            myTargetHitAction.HitCall ();
            myHitEffObj.SetActive (true);

            yield return new WaitForSeconds (waitTime * 0.5f);
            AniChange (0, 0.2f);
        }
    }

    /// <summary>
    /// Holds clip 7 with no swings. The endless long wait keeps the coroutine alive, so
    /// Coru_BaseAction stays non-null.
    /// </summary>
    IEnumerator BaseAction_2 () {
        AniChange (7, 0.2f);

        while(true) {
            yield return new WaitForSeconds (10000f);
        }
    }
}
