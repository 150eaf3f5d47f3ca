/*
 * Runs a scripted orc-raid cutscene in the town square. Start hides the usual HUD, spawns the
 * faber NPC and eight randomly dressed townsfolk, puts the player opposite the NPC and starts
 * FadeOut. FadeOut lifts the black cover and, two seconds after the cover is gone, launches
 * TalkProcessing. TalkProcessing plays the timed sequence of lines, walks, orc arrival, townsfolk
 * flight and a closing talk event. PCRun and EventSkip end the scene by resetting the player's
 * navigation agent and position and switching to scene 4; PCRun first spends four seconds running
 * toward pcRunPoint. All game state read and written here lives on the Single.Instance singleton.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Event_OrcRaid : MonoBehaviour
{
    public UIWidget blackBack;
    public UISprite blackBack_Sprite;
    public UIWidget messageWidget;

    // NPC
    private GameObject faberCharacter;
    private PCAction faberAction;

    public Transform carriageTr;
    public Transform pcRunPoint;

    public GameObject skipBtnObj;

    // move point
    public int[][] moveWay = new int[50][];
    public Transform[] movePointTR = new Transform[22];
    public Vector3[] movePoint = new Vector3[22];

    /// <summary>
    /// Exactly eight NPC slots and four orc slots must be assigned in the scene. Start and
    /// TalkProcessing reach them through fixed loop bounds and literal indices 0 to 7 and 0 to 3.
    /// </summary>
    public NPCAction[] npcAction = new NPCAction[8];
    public OrcAction[] orcAction = new OrcAction[4];

    /// <summary>
    /// Each of these five points is copied into every NPC's eventRunawayPoint array before the
    /// townsfolk flee, so all NPCs share the same Transforms.
    /// </summary>
    public Transform[] runAwayPoint = new Transform[5];



    /// <summary>
    /// Registering in Awake, before any Start runs, makes this instance reachable through
    /// Single.Instance by the time other components start.
    /// </summary>
    private void Awake()
    {
        Single.Instance.event_OrcRaid = this;
    }

    private void Start()
    {
        skipBtnObj.SetActive(false);
        // The tutorial step becomes 12 and NowStayHomeNum is stored as 8 as soon as the scene
        // starts, before any cutscene content plays.
        Single.Instance.gameManager.TutorialStepChange(12);

        SPrefs.SetInt("NowStayHomeNum", 8);

        Single.Instance.gameManager.worldMapAction.WorldMapIni();

        Single.Instance.gameManager.MainCameraRenew();
        // The currency display, bottom bar and quick slots stay hidden for the whole scene;
        // nothing in this class turns them back on.
        Single.Instance.gameManager.ui_Currency.gameObject.SetActive(false);
        Single.Instance.gameManager.globalBottomUIWidget.gameObject.SetActive(false);
        Single.Instance.gameManager.QuickSlotUIOnOff(false);

        // The NPC is built from model data row 0 and given a PCAction. Its myName, taken from
        // npcName row 0 in the current language, is assigned before MeSetup runs.
        faberCharacter = Single.Instance.gameManager.MakeCharacter(Single.Instance.gameData.NPCModelData[0], 0);
        faberCharacter.AddComponent<PCAction>();
        faberAction = faberCharacter.GetComponent<PCAction>();
        faberAction.myName = Single.Instance.textData.npcName[Single.Instance.gameManager.nowLanguageType][0];
        faberAction.MeSetup();

        // The townsfolk of the square wear random passer-by looks.
        for (int a = 0; a < 8; a++)
        {
            // MakeCharacter gets 2 here but 0 for the faber NPC. Each generated body is parented
            // under the matching npcAction object at its local origin, so the body moves with that
            // NPC.
            Transform look = Single.Instance.gameManager.MakeCharacter(GetPasserbyHumanRandomInfo(), 2).transform;
            look.parent = npcAction[a].transform;
            look.localPosition = Vector3.zero;
        }

        // The player character is created only if none exists yet; a player carried over from an
        // earlier scene is refreshed with PC_SceneChangeRenew instead.
        if (Single.Instance.gameManager.playerCharacter == null) { Single.Instance.gameManager.PCCharacterMake(); }
        else
        {
            Single.Instance.gameManager.pcAction.PC_SceneChangeRenew();
        }

        faberAction.AniChange(7, 0.2f);
        // Both stand on z = -2.74, 3.3 units apart on x. The NPC is turned to -90 degrees and the
        // player to 90, so they face each other.
        faberAction.tr.position = new Vector3(-1.04f, 0, -2.74f);
        faberAction.tr.rotation = Quaternion.Euler(0f, -90f, 0f);
        Single.Instance.gameManager.pcAction.AniChange(7, 0.2f);
        Single.Instance.gameManager.pcAction.tr.position = new Vector3(-4.34f, 0, -2.74f);
        Single.Instance.gameManager.pcAction.tr.rotation = Quaternion.Euler(0f, 90f, 0f);

        // FadeOut starts only after both characters are placed, so the cover lifts on the finished
        // layout.
        StartCoroutine(FadeOut());
    }

    private void Update()
    {

    }

    IEnumerator FadeOut()
    {
        Single.Instance.gameManager.isNowObjSelect = false;

        blackBack.gameObject.SetActive(true);
        // At sprite depth 10000 the fully opaque cover draws above the scene's other widgets while
        // SceneSwapComplete runs.
        blackBack_Sprite.depth = 10000;
        blackBack.alpha = 1f;
        yield return new WaitForSeconds(0.1f);

        Single.Instance.gameManager.SceneSwapComplete();

        bool isgo = true;

        // Each pass lowers alpha by 0.05 and then waits 0.05 s, so from 1 the cover clears in
        // about 20 steps, roughly one second. The clamp to 0 absorbs any float overshoot below
        // zero.
        while (isgo)
        {
            blackBack.alpha -= 0.05f;

            yield return new WaitForSeconds(0.05f);

            if (blackBack.alpha <= 0f)
            {
                blackBack.alpha = 0f;
                isgo = false;
            }
        }

        blackBack.gameObject.SetActive(false);

        // BGM 5 starts only once the cover is fully hidden.
        Single.Instance.soundManager.BgmCall(5);

        messageWidget.alpha = 0f;
        messageWidget.transform.localPosition = Vector3.zero;
        // The message widget is centred at alpha 0 and faded in. Two seconds later TalkProcessing
        // starts and runs alongside the rest of this coroutine, which fades the message out and
        // then parks it off screen at x = -2000.
        Single.Instance.gameManager.UIAlphaOnCall(messageWidget);
        yield return new WaitForSeconds(2f);
        StartCoroutine(TalkProcessing());

        Single.Instance.gameManager.UIAlphaOffCall(messageWidget);
        yield return new WaitForSeconds(1f);
        messageWidget.transform.localPosition = new Vector3(-2000f, 0f, 0f);

        // The skip button becomes active only about three seconds after the fade ends.
        skipBtnObj.SetActive(true);

        yield return null;
    }

    /// <summary>
    /// Plays the cutscene as one timed script. Most waits use WaitForSecondsRealtime and ignore
    /// Time.timeScale; the few WaitForSeconds waits scale with it. Changing any wait shifts every
    /// later line and move.
    /// </summary>
    IEnumerator TalkProcessing()
    {
        yield return new WaitForSecondsRealtime(0.5f);
        npcAction[0].MeaninglessCall(62);
        yield return new WaitForSecondsRealtime(2f);
        npcAction[1].MeaninglessCall(60);
        yield return new WaitForSecondsRealtime(1f);
        npcAction[2].MeaninglessCall(61);
        yield return new WaitForSecondsRealtime(2.8f);
        npcAction[1].MeaninglessCall(65);
        yield return new WaitForSecondsRealtime(1.5f);
        npcAction[1].MeaninglessCall(66);
        yield return new WaitForSecondsRealtime(2.1f);

        // Each of these townsfolk is halted with ActionStop before LookAt turns it toward
        // carriageTr, and its line follows a short pause later.
        npcAction[3].ActionStop();
        npcAction[3].transform.LookAt(carriageTr);
        yield return new WaitForSecondsRealtime(0.5f);
        npcAction[3].MeaninglessCall(63);
        yield return new WaitForSecondsRealtime(0.3f);

        npcAction[4].ActionStop();
        npcAction[4].transform.LookAt(carriageTr);
        yield return new WaitForSecondsRealtime(0.7f);

        // The LookAt is repeated after the wait to re-aim the NPC in case movement turned
        // it during the pause.
        npcAction[4].transform.LookAt(carriageTr);
        npcAction[4].MeaninglessCall(63);

        yield return new WaitForSecondsRealtime(1f);
        npcAction[0].ActionStop();
        npcAction[0].AniChange(7, 0.2f);
        npcAction[0].transform.LookAt(carriageTr);
        Single.Instance.gameManager.pcAction.MeaninglessCall(64);

        // The player and the faber NPC walk to two points near x = 6.3, about 2.6 units apart on
        // z. They get three seconds to arrive before the NPC is turned to the carriage.
        Single.Instance.gameManager.pcAction.MoveToLand(new Vector3(6.24f, 0, -5.58f));
        faberAction.MoveToLand(new Vector3(6.37f, 0f, -2.96f));

        yield return new WaitForSecondsRealtime(3f);

        faberAction.gameObject.transform.LookAt(carriageTr);
        Single.Instance.gameManager.pcAction.MeaninglessCall(67);
        yield return new WaitForSecondsRealtime(1.5f);
        Single.Instance.gameManager.pcAction.MeaninglessCall(68);
        yield return new WaitForSecondsRealtime(1.5f);
        faberAction.MeaninglessCall(69);

        yield return new WaitForSecondsRealtime(2f);

        // EventSetup runs on all four orcs before any of them is sent moving.
        for (int a = 0; a < 4; a++)
        {
            orcAction[a].EventSetup();
        }

        orcAction[0].MoveToLand(new Vector3 (6.59f, 0f, 4.62f));
        orcAction[1].MoveToLand(new Vector3(8.04f, 0f, 2.53f));
        orcAction[2].MoveToLand(new Vector3(8.09f, 0f, 7.78f));
        orcAction[3].MoveToLand(new Vector3(9.85f, 0f, 6.5f));

        // This wait scales with Time.timeScale, unlike the realtime waits around it.
        yield return new WaitForSeconds(1.5f);
        orcAction[0].MeaninglessCall(70);

        // The runaway points are filled in for all eight townsfolk before OrcFindRun is called on
        // them below.
        for (int a = 0; a < 8; a++)
        {
            for (int b = 0; b < 5; b++)
            {
                npcAction[a].eventRunawayPoint[b] = runAwayPoint[b];
            }
        }

        Single.Instance.soundManager.BgmCall(9);

        yield return new WaitForSecondsRealtime(0.5f);
        // The player is aimed at orc 0 and the faber NPC at orc 1. The same pair of LookAt calls
        // recurs several times below to keep both facing the orcs while the orcs keep moving.
        Single.Instance.gameManager.pcAction.tr.LookAt(orcAction[0].gameObject.transform);
        faberAction.gameObject.transform.LookAt(orcAction[1].gameObject.transform);

        for (int a = 0; a < 8; a++)
        {
            npcAction[a].OrcFindRun();
        }

        npcAction[0].MeaninglessCall(71);
        yield return new WaitForSecondsRealtime(0.2f);
        npcAction[2].MeaninglessCall(72);
        yield return new WaitForSecondsRealtime(0.2f);

        Single.Instance.gameManager.pcAction.tr.LookAt(orcAction[0].gameObject.transform);
        faberAction.gameObject.transform.LookAt(orcAction[1].gameObject.transform);

        npcAction[3].MeaninglessCall(71);
        yield return new WaitForSecondsRealtime(0.2f);
        npcAction[4].MeaninglessCall(71);

        yield return new WaitForSecondsRealtime(3f);

        Single.Instance.gameManager.pcAction.tr.LookAt(orcAction[0].gameObject.transform);
        faberAction.gameObject.transform.LookAt(orcAction[1].gameObject.transform);

        npcAction[5].MeaninglessCall(73);
        yield return new WaitForSecondsRealtime(1f);
        npcAction[4].MeaninglessCall(74);
        yield return new WaitForSecondsRealtime(1f);
        npcAction[5].MeaninglessCall(75);
        yield return new WaitForSecondsRealtime(1f);
        npcAction[7].MeaninglessCall(76);
        yield return new WaitForSecondsRealtime(3f);

        orcAction[0].MeaninglessCall(77);
        yield return new WaitForSecondsRealtime(2.2f);
        orcAction[1].MeaninglessCall(78);
        yield return new WaitForSecondsRealtime(2.2f);
        orcAction[2].MeaninglessCall(79);
        yield return new WaitForSecondsRealtime(2.2f);
        orcAction[3].MeaninglessCall(80);

        yield return new WaitForSecondsRealtime(1.5f);
        orcAction[0].MeaninglessCall(81);
        yield return new WaitForSecondsRealtime(0.2f);
        orcAction[1].MeaninglessCall(81);
        yield return new WaitForSecondsRealtime(0.2f);
        orcAction[2].MeaninglessCall(81);

        yield return new WaitForSecondsRealtime(2.2f);
        orcAction[0].MeaninglessCall(82);
        yield return new WaitForSecondsRealtime(2f);
        orcAction[1].MeaninglessCall(83);
        orcAction[2].MeaninglessCall(83);
        orcAction[3].MeaninglessCall(83);

        yield return new WaitForSecondsRealtime(1.5f);
        for (int a = 0; a < 4; a++)
        {
            // Event_GetTarget is called on every orc after the run of orc lines has finished.
            orcAction[a].Event_GetTarget();
        }

        yield return new WaitForSecondsRealtime(1f);

        Single.Instance.gameManager.pcAction.tr.LookAt(orcAction[0].gameObject.transform);
        faberAction.gameObject.transform.LookAt(orcAction[1].gameObject.transform);
        yield return new WaitForSecondsRealtime(1f);
        Single.Instance.gameManager.pcAction.tr.LookAt(orcAction[0].gameObject.transform);
        faberAction.gameObject.transform.LookAt(orcAction[1].gameObject.transform);

        orcAction[1].MeaninglessCall(84);

        yield return new WaitForSecondsRealtime(2f);

        orcAction[3].MeaninglessCall(85);
        Single.Instance.gameManager.pcAction.tr.LookAt(orcAction[0].gameObject.transform);
        faberAction.gameObject.transform.LookAt(orcAction[1].gameObject.transform);

        // Polls once per second with a scaled wait and moves on only when no npcAction has isLive
        // set. If any of the eight stays live, the cutscene stays in this loop.
        bool is_go = true;

        while(is_go)
        {
            yield return new WaitForSeconds(1f);
            bool is_stop = false;

            for (int a = 0; a < 8; a++)
            {
                if (npcAction[a].isLive == true) { is_stop = true; }
            }

            is_go = is_stop;
        }
               

        yield return new WaitForSecondsRealtime(0.5f);

        // isNowDash is cleared on orcs 0 and 1 only; orcs 2 and 3 are left as they are.
        orcAction[0].isNowDash = false;
        orcAction[1].isNowDash = false;
        orcAction[0].MeaninglessCall(86);

        yield return new WaitForSecondsRealtime(1f);
        orcAction[3].transform.LookAt(faberCharacter.transform);
        orcAction[3].MeaninglessCall(87);

        yield return new WaitForSecondsRealtime(1f);
        // The orcs are sent in staggered order to four new points and then turned one by one
        // toward the faber NPC. From this walk onward the waits scale with Time.timeScale.
        orcAction[0].MoveToLand(new Vector3(0.32f, 0f, - 4.79f));
        yield return new WaitForSecondsRealtime(0.2f);
        orcAction[1].MoveToLand(new Vector3(-2.15f, 0f, -5.26f));
        yield return new WaitForSecondsRealtime(0.5f);
        orcAction[2].MoveToLand(new Vector3(-1.89f, 0f, -2.8f));
        yield return new WaitForSecondsRealtime(0.2f);
        orcAction[3].MoveToLand(new Vector3(1.07f, 0f, -1.24f));

        yield return new WaitForSeconds(2f);
        orcAction[0].gameObject.transform.LookAt(faberCharacter.transform);
        yield return new WaitForSeconds(0.3f);
        orcAction[1].gameObject.transform.LookAt(faberCharacter.transform);
        yield return new WaitForSeconds(0.3f);
        orcAction[2].gameObject.transform.LookAt(faberCharacter.transform);
        yield return new WaitForSeconds(0.3f);
        // Orc 0 is re-aimed at the NPC a second time, together with orc 3.
        orcAction[0].gameObject.transform.LookAt(faberCharacter.transform);
        orcAction[3].gameObject.transform.LookAt(faberCharacter.transform);
        yield return new WaitForSeconds(1f);
        orcAction[0].MeaninglessCall(88);
        yield return new WaitForSeconds(2f);
        orcAction[0].MeaninglessCall(89);
        yield return new WaitForSeconds(1.5f);
        orcAction[0].MeaninglessCall(90);
        yield return new WaitForSeconds(2f);
        orcAction[1].MeaninglessCall(91);
        yield return new WaitForSeconds(2.5f);
        orcAction[0].MeaninglessCall(92);
        yield return new WaitForSeconds(1.5f);
        orcAction[1].MeaninglessCall(81);
        yield return new WaitForSeconds(0.3f);
        orcAction[2].MeaninglessCall(81);
        yield return new WaitForSeconds(0.2f);
        orcAction[3].MeaninglessCall(81);

        yield return new WaitForSeconds(3f);

        // The script ends with talk event 27 after a three-second pause; this coroutine starts no
        // scene change itself.
        Single.Instance.gameManager.TalkEvent(27);

        yield return null;
    }

    /// <summary>
    /// Sends the player running to pcRunPoint at agent speed 5 and clears the tutorial flag at
    /// once. DelaySceneChange finishes the exit four seconds later.
    /// </summary>
    public void PCRun()
    {
        Single.Instance.gameManager.pcAction.nvAgent.speed = 5f;
        Single.Instance.gameManager.pcAction.MoveToLand(pcRunPoint.position);

        Single.Instance.gameManager.isNowTutorial = false;
        StartCoroutine(DelaySceneChange());
    }

    /// <summary>
    /// After four scaled seconds this restores the agent speed to 3.5, stops the agent, puts the
    /// player at the world origin and changes to scene 4. EventSkip does the same reset without the
    /// run.
    /// </summary>
    IEnumerator DelaySceneChange()
    {
        yield return new WaitForSeconds(4f);
        Single.Instance.gameManager.pcAction.nvAgent.speed = 3.5f;
        Single.Instance.gameManager.pcAction.nvAgent.Stop();
        Single.Instance.gameManager.pcAction.transform.position = Vector3.zero;
        Single.Instance.gameManager.isNowObjSelect = false;
        Single.Instance.gameManager.SceneChange(4, true);

        yield return null;
    }

    /// <summary>
    /// Leaves at once with the same reset and scene change that DelaySceneChange performs.
    /// </summary>
    public void EventSkip()
    {
        Single.Instance.gameManager.isNowTutorial = false;
        Single.Instance.gameManager.pcAction.nvAgent.speed = 3.5f;
        Single.Instance.gameManager.pcAction.nvAgent.Stop();
        Single.Instance.gameManager.pcAction.transform.position = Vector3.zero;
        Single.Instance.gameManager.isNowObjSelect = false;
        Single.Instance.gameManager.SceneChange(4, true);
    }

    /// <summary>
    /// Rolls a random look for one townsperson and packs it into the 27-value model array that
    /// Start passes to MakeCharacter.
    /// </summary>
    private int[] GetPasserbyHumanRandomInfo()
    {
        int[] modelData = null;

        // Random.Range with int arguments excludes its upper bound, so nowSex is 1 or 2 and
        // bodyColor runs from 0 to 17.
        int nowSex = UnityEngine.Random.Range(1, 3);

        int bodyColor = UnityEngine.Random.Range(0, 18);
        int bodyType = 0;
        int shoesType = 0;
        switch (nowSex)
        {
            case 1:
                // Element 0 of each info row holds the count of body types; the element at each
                // body type's index holds that type's shoe count. For example, a row {3, 2, 5, 1}
                // gives bodyType 1 to 3, and bodyType 2 then allows shoesType 1 to 5.
                bodyType = UnityEngine.Random.Range(1, Single.Instance.gameData.humanMaleBodyInfo[bodyColor][0] + 1);
                shoesType = UnityEngine.Random.Range(1, Single.Instance.gameData.humanMaleBodyInfo[bodyColor][bodyType] + 1);
                break;

            case 2:
                bodyType = UnityEngine.Random.Range(1, Single.Instance.gameData.humanFemaleBodyInfo[bodyColor][0] + 1);
                shoesType = UnityEngine.Random.Range(1, Single.Instance.gameData.humanFemaleBodyInfo[bodyColor][bodyType] + 1);
                break;
        }


        // Hair style 1 to 16 and colour 1 to 7 are the same ranges the character creation screen
        // allows.
        int hairStyle = UnityEngine.Random.Range(1, 17);
        int hairColor = UnityEngine.Random.Range(1, 8);

        int headType = -1;
        int headMaterialType = 0;
        int headMaterialColor = 0;
        // Headgear is a 50 percent roll. Without it, headType stays -1 with zero material and
        // colour. headInfo rows use the same count-then-per-type layout as the body tables.
        int headGearRandomPer = UnityEngine.Random.Range(0, 2);
        if (headGearRandomPer > 0)
        {
            headType = UnityEngine.Random.Range(0, 12);
            headMaterialType = UnityEngine.Random.Range(1, Single.Instance.gameData.headInfo[headType][0] + 1);
            headMaterialColor = UnityEngine.Random.Range(1, Single.Instance.gameData.headInfo[headType][headMaterialType] + 1);
        }

        int beardType = -1;
        int beardMaterialType = 0;
        int beardColor = 0;

        // Only male passers-by can roll a beard.
        if (nowSex == 1)
        {
            int beardRandomPer = UnityEngine.Random.Range(0, 2);
            if (beardRandomPer > 0)
            {
                // A rolled beard always uses type 0, with material 1 to 4 and colour 1 to 7.
                beardType = 0;
                beardMaterialType = UnityEngine.Random.Range(1, 5);
                beardColor = UnityEngine.Random.Range(1, 8);
            }
        }

        // Layout: sex, body colour, body type, shoes, sex again, hair style, hair colour, 1, then
        // three-value slots in which -1,0,0 marks an empty slot. Headgear fills indices 11 to 13
        // and the beard 18 to 20. Character creation saves the player model in this same order.
        modelData = new int[27] {
                nowSex, bodyColor, bodyType, shoesType, nowSex, hairStyle, hairColor, 1,
                -1, 0, 0,
                headType, headMaterialType, headMaterialColor,
                -1,0,0,
                1,
                beardType, beardMaterialType, beardColor,
                -1, 0, 0,
                -1, 0, 0
            };

        return modelData;


    }

}
