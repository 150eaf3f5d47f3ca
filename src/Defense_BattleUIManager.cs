/*
 * Drives the battle screen of a defense stage: the fade-in, the wave counter and wave banners, the
 * end-of-battle banner, the DPS/HPS panel, the auto-battle and pause toggles, the countdown
 * timers, and the gold and treasure-box drops after each kill. Start reads the stage's drop row
 * from game data and creates pools of coin effects and treasure boxes for each grade ahead of
 * time. UI_Ini then caches labels from ui_BattleInfo and starts the fade. A kill enters through
 * GoldGetCheck, which always chains into BoxGetCheck to place a pooled box. When the box later
 * reports back through BoxGetCall, its slot is freed, its contents are rolled and added to the
 * inventory, and the result is queued for BoxGetUIOutput, which shows queued results one at a
 * time. All timed work runs in coroutines on WaitForSeconds, so BattlePause setting Time.timeScale
 * to zero freezes them until RePlay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Registers itself on the shared Single instance in Awake, and the battle manager and treasure
/// boxes reach it through that instance.
/// </summary>
public class Defense_BattleUIManager : MonoBehaviour
{
    public Camera ui_Camera;
    public Camera main_Camera;

    /// <summary>
    /// Full-screen widget with two uses: it is faded from opaque to clear when the scene opens, and
    /// it is shown at 0.6 alpha as the pause overlay.
    /// </summary>
    public UIWidget blackBack;

    public GameObject waveStartBtnObj;
    public GameObject waveStartTextSpriteObj;
    public GameObject waveNumWidgetObj;
    /// <summary>
    /// Digit sprites for the persistent wave counter, most significant digit first; each sprite
    /// name is a single digit character.
    /// </summary>
    public UISprite[] waveNumSprite = new UISprite[3];

    public UISprite waveTextSrite;

    public GameObject waveOutputWidgetObj;
    public TweenScale waveOutputWidgetTS;
    public GameObject waveOutputWaveNumWidgetObj;
    public TweenPosition waveOutputWaveWidgetTP;
    /// <summary>
    /// Digit sprites for the sliding wave banner, using the same one-character naming as
    /// waveNumSprite.
    /// </summary>
    public UISprite[] waveOutputWaveNumSprite = new UISprite[3];

    public GameObject bossBattleSprite;
    public GameObject bossHPSliderObj;
    public UISlider bossHPSlider;

    [Header("게 임 종 료 연 출 관 련===========================================")]
    public GameObject uiEffCamera;
    public Transform battleEndUIWidgetTR;
    public GameObject endUIBack_spriteObj;
    public TweenHeight endUIBackTH;
    public UI2DSprite imgBigText2DSprite;
    public TweenScale imgBigTextTS;
    public TweenPosition imgBigTextTP;
    /// <summary>
    /// Parking position (4000, 2000), set in Start; GameEndUIOutput moves the widget to the origin
    /// to reveal it.
    /// </summary>
    private Vector3 battleEndUIWidgetIdlePos;

    public UI_BattleInfo ui_BattleInfo;
    private UILabel mainDpsLabel;
    private UILabel hightDpsLabel;
    /// <summary>
    /// Highest team average seen this battle; it is zeroed in Start and only ever raised in
    /// BattleSecondCount.
    /// </summary>
    private ulong highDps;
    private UILabel everageHpsLabel;

    /// <summary>
    /// Running totals for each mercenary, indexed like defense_BattleManager.mercenaryAction with
    /// twelve slots; BattleSecondCount divides them by the elapsed seconds.
    /// </summary>
    public ulong[] mercenaryTotalDamage = new ulong[12];
    public ulong[] mercenaryTotalHeal = new ulong[12];

    private GameObject dpsOnCheckSpriteObj;
    private GameObject hpsOnCheckSpriteObj;
    private GameObject autoOnCheckSpriteObj;

    private bool isBattleDataUIOn;
    private bool isNowMercenaryDpsOn;
    private bool isNowMercenaryHpsOn;
    /// <summary>
    /// Current auto-battle toggle; WaveFirstReStart copies it into gameManager.isNowAutoBattle so
    /// that FadeOut in the reloaded scene can switch it back on.
    /// </summary>
    public bool isNowAutoBattleOn;

    /// <summary>
    /// Whole seconds counted while isBattleSeceonCount is true; this is the divisor for every DPS
    /// and HPS average.
    /// </summary>
    private int battleContinueSecond;
    private bool isBattleSeceonCount;
    public ulong nowAverageDps;

    [Header("아이템 드랍관련===========================================")]
    public int[] dropTable;
    public int[] needItemList;
    public int[] equipItemList;
    public int[] scrollItemList;

    /// <summary>
    /// Replaced in Start by five newly created coin effects, so any inspector values are discarded.
    /// </summary>
    public Transform[] getGoldEffTR = new Transform[5];
    public ParticleSystem[] getGoldPS = new ParticleSystem[5];
    /// <summary>
    /// Round-robin index over the five coin effects: it runs 0 to 4 and wraps to 0, so the sixth
    /// pickup reuses the first effect.
    /// </summary>
    private int nowGoldGetEffNum;
    private int nowDefenseBattleLevel;
    private int goldGetRate;
    /// <summary>
    /// Gold range for one pickup, taken from drop entries 6 and 7; the second value is exclusive
    /// because Random.Range with int arguments never returns its max.
    /// </summary>
    private int[] getGoldNum = new int[2];
    private int boxGetRate;
    private int equipGetAtBoxRate;

    /// <summary>
    /// Box pools indexed [grade][slot]; orcBoxObj, orcBoxAction and isBoxNowUseidle share one
    /// shape, sized per grade by orcBoxMaxNum.
    /// </summary>
    private GameObject[][] orcBoxObj = new GameObject[6][];
    private TreasureBoxAction[][] orcBoxAction = new TreasureBoxAction[6][];
    /// <summary>
    /// True means the slot may be handed out; it is cleared when a box is placed and set again when
    /// that box reports back through BoxGetCall.
    /// </summary>
    private bool[][] isBoxNowUseidle = new bool[6][];
    public int[] orcBoxMaxNum = new int[6];
    /// <summary>
    /// Per-grade stop chances from drop entries 8 to 12; BoxGetCheck keeps upgrading a box only
    /// while each roll beats the rate.
    /// </summary>
    private int[] orcBoxGradeRate = new int[5];

    public GameObject needItemGetBackObj;
    public TweenHeight needItemGetBackTH;

    public GameObject equipGetBackObj;
    public TweenHeight equipGetBackTH;

    public Transform[] needItemGetSlotTr = new Transform[3];
    public UISprite[] needItemGetIconSprite = new UISprite[3];
    public UILabel[] needItemGetNumLabel = new UILabel[3];

    public GameObject needItemSlotGroupObj;
    public UIWidget needItemSlotGroupWidget;
    public GameObject equipItemSlotGroupObj;
    public UIWidget equipItemSlotGroupWidget;
    public UISprite equipItemIconSprite;
    public UILabel equipItemNameLabel;

    /// <summary>
    /// Owned by BoxGetUIOutput: isNowGetUI marks the display loop as running, and the two Open
    /// flags keep the panels from replaying their open tweens for every queued result.
    /// </summary>
    private bool isNowGetUI;
    private bool isNeedItemBackOpen;
    private bool isEquipItemBackOpen;
    /// <summary>
    /// Queue of eight-int result arrays from BoxGetCall; BoxGetUIOutput reads and removes it head
    /// first.
    /// </summary>
    private ArrayList getBoxItemList = new ArrayList();
    /// <summary>
    /// Handle to the running display coroutine, so BoxGetItemListAdd can stop a stale one before
    /// starting another.
    /// </summary>
    private IEnumerator Coru_BoxGetUIOutput;

    public GameObject gotoHomeCountWidgetObj;
    public UILabel gotoHomeCountLabel;
    public UILabel countMessageLabel;

    /// <summary>
    /// Set from the SPrefs key IsHealerWeapon; when false, equipment rolls never pick the last
    /// entry of equipItemList.
    /// </summary>
    private bool isHealerWeaponDrop;

    public UISprite difficultyIconSprite;

    public GameObject infinitySpriteObj;
    public GameObject fastRegenSpriteObj;

    /// <summary>
    /// Resume button, shown only while the battle is paused.
    /// </summary>
    public GameObject playBtnObj;

    /// <summary>
    /// Registration happens in Awake rather than Start, so other components can already find this
    /// manager through Single.Instance in their own Start.
    /// </summary>
    void Awake()
    {
        Single.Instance.defense_BattleUIManager = this;
    }
	
	// Use this for initialization
	void Start ()
    {
        // Start depends on gameManager.nowDefenseBattlelevel and gameData being ready, and the
        // pools it builds must exist before the first GoldGetCheck arrives.
        Single.Instance.playerPrefManager.soundManagerObj.SetActive(true);

        // Any stored value other than 1 counts as off.
        int healer_weapon_num = SPrefs.GetInt("IsHealerWeapon");
        if (healer_weapon_num == 1) {
            isHealerWeaponDrop = true;
        }
        else {
            isHealerWeaponDrop = false;
        }

        isNowGetUI = false;
        isNeedItemBackOpen = false;
        isEquipItemBackOpen = false;
        Coru_BoxGetUIOutput = null;

        if (gotoHomeCountWidgetObj != null) {
            gotoHomeCountWidgetObj.SetActive(false);
        }

        battleEndUIWidgetIdlePos = new Vector3(4000, 2000, 0);
        if (battleEndUIWidgetTR != null) {
            battleEndUIWidgetTR.localPosition = battleEndUIWidgetIdlePos;
        }

        // Five coin effects are created once and reused; GoldGetCheck only moves them and replays
        // them.
        getGoldEffTR = new Transform[5];
        getGoldPS = new ParticleSystem[5];
        for (int i = 0; i < 5; i++)
        {
            GameObject coinEff = GameObject.Instantiate(Single.Instance.gameManager.getCoinEff_O,
                new Vector3(500, 0.1f, 500), Quaternion.Euler(-90, 0, 0)) as GameObject;
            getGoldEffTR[i] = coinEff.GetComponent<Transform>();
            getGoldPS[i] = coinEff.GetComponent<ParticleSystem>();
        }
        nowGoldGetEffNum = 0;

        nowDefenseBattleLevel = Single.Instance.gameManager.nowDefenseBattlelevel;
        Debug.Log(nowDefenseBattleLevel);
        // dropTable[4] selects both the need-item list and the scroll list, and dropTable[5] is a
        // one-based equipment grade.
        dropTable = Single.Instance.gameData.defenseItemDropInfo[nowDefenseBattleLevel];
        needItemList = Single.Instance.gameData.dropNeedItemInfo[dropTable[4]];
        int pc_smith_level = Single.Instance.gameManager.pcSkillLevel[0];
        // The equipment grade is capped by the first pcSkillLevel entry. With dropTable[5] = 4 the
        // grade is 3, but a skill level of 2 lowers it to 2.
        int equip_item_drop_grade = dropTable[5] - 1;
        if (equip_item_drop_grade > pc_smith_level) equip_item_drop_grade = pc_smith_level;
        equipItemList = Single.Instance.gameData.dropEquipItemInfo[equip_item_drop_grade];
        scrollItemList = Single.Instance.gameData.scrollDropInfo[dropTable[4]];
        // Each threshold is compared as rate > r with r from Random.Range(1, 101), which returns 1
        // to 100. So 50 gives a 49 percent gold chance and 10 gives a 9 percent base box chance.
        goldGetRate = 50;
        boxGetRate = 10;
        equipGetAtBoxRate = 10;
        getGoldNum[0] = Single.Instance.gameData.defenseItemDropInfo[nowDefenseBattleLevel][6];
        getGoldNum[1] = Single.Instance.gameData.defenseItemDropInfo[nowDefenseBattleLevel][7];

        // Pool sizes for box grades 0 to 5; once every slot of a grade is busy, no further box of
        // that grade can drop.
        orcBoxMaxNum = new int[6] { 10, 5, 3, 2, 2, 2 };
        orcBoxGradeRate = new int[5] {
            Single.Instance.gameData.defenseItemDropInfo[nowDefenseBattleLevel][8],
            Single.Instance.gameData.defenseItemDropInfo[nowDefenseBattleLevel][9],
            Single.Instance.gameData.defenseItemDropInfo[nowDefenseBattleLevel][10],
            Single.Instance.gameData.defenseItemDropInfo[nowDefenseBattleLevel][11],
            Single.Instance.gameData.defenseItemDropInfo[nowDefenseBattleLevel][12]
        };
        for (int i = 0; i < 6; i++) {
            orcBoxObj[i] = new GameObject[orcBoxMaxNum[i]];
            isBoxNowUseidle[i] = new bool[orcBoxMaxNum[i]];
            orcBoxAction[i] = new TreasureBoxAction[orcBoxMaxNum[i]];
            for (int j = 0; j < orcBoxMaxNum[i]; j++) {
                // Every pool entry is instantiated up front. FirstCall receives the slot index j,
                // which the box passes back to BoxGetCall as box_num.
                orcBoxObj[i][j] = GameObject.Instantiate(Single.Instance.gameManager.treasureBox[i]) as GameObject;
                orcBoxAction[i][j] = orcBoxObj[i][j].GetComponent<TreasureBoxAction>();
                isBoxNowUseidle[i][j] = true;
                orcBoxAction[i][j].FirstCall(j);
            }
        }

        needItemGetBackObj.SetActive(false);
        equipGetBackObj.SetActive(false);

        needItemSlotGroupObj.SetActive(false);
        equipItemSlotGroupObj.SetActive(false);

        // Damage and heal totals start from zero on each scene load.
        mercenaryTotalDamage = new ulong[12];
        mercenaryTotalHeal = new ulong[12];
        for (int i = 0; i < 12; i++)
        {
            mercenaryTotalDamage[i] = 0;
            mercenaryTotalHeal[i] = 0;
        }
        // Counting is enabled here, but the BattleSecondCount loop only begins when WaveStartCall
        // calls BattleSecondCountCall.
        battleContinueSecond = 0;
        isBattleSeceonCount = true;
        highDps = 0;
        int defense_difficulty = SPrefs.GetInt("DefenseDifficulty");
        // The sprite name is the prefix plus the stored difficulty, so difficulty 2 selects
        // Difficulty2.
        difficultyIconSprite.spriteName = "Difficulty" + defense_difficulty.ToString();

        infinitySpriteObj.SetActive(
            Single.Instance.gameManager.worldMapAction.isNowInfinityWaveSelect
            );

        fastRegenSpriteObj.SetActive(
            Single.Instance.gameManager.worldMapAction.isNowFastRegenSelect
            );
    }

    // Update is called once per frame
    void Update ()
    {
	
	}

    /// <summary>
    /// Caches the battle-info labels and check sprites first, because BattleDataInfoUIInit writes
    /// to them; the order of these steps matters. The panel is then parked at x = -5000, the same
    /// hidden position that BattleDataInfoOnOff uses.
    /// </summary>
    public void UI_Ini()
    {
        bossHPSliderObj.SetActive(false);

        waveStartTextSpriteObj.SetActive(true);
        waveNumWidgetObj.SetActive(false);
        waveOutputWidgetObj.SetActive(false);

        mainDpsLabel = ui_BattleInfo.mainDpsLabel;
        hightDpsLabel = ui_BattleInfo.hightDpsLabel;
        everageHpsLabel = ui_BattleInfo.everageHpsLabel;
        dpsOnCheckSpriteObj = ui_BattleInfo.dpsOnCheckSpriteObj;
        hpsOnCheckSpriteObj = ui_BattleInfo.hpsOnCheckSpriteObj;
        autoOnCheckSpriteObj = ui_BattleInfo.autoOnCheckSpriteObj;

        isBattleDataUIOn = false;
        isNowMercenaryDpsOn = false;
        isNowMercenaryHpsOn = false;
        isNowAutoBattleOn = false;

        BattleDataInfoUIInit();

        ui_BattleInfo.myTr.localPosition = new Vector3(-5000, 0, 0);
        StartCoroutine(FadeOut());
    }

    /// <summary>
    /// Also acts as the pause button: while a battle is running, the same call pauses instead of
    /// starting a wave. Every path clears isNowObjSelect and then restores it through
    /// ObjSelectDelayTrueCall.
    /// </summary>
    public void WaveStartCall()
    {
        Single.Instance.gameManager.isNowObjSelect = false;

        // With no mercenaries placed, a brief message is shown and no wave starts.
        if (Single.Instance.defense_BattleManager.maxMercenaryNum <= 0) {
            Single.Instance.gameManager.BrieflyMessageCall(631, 632);
            Single.Instance.gameManager.ObjSelectDelayTrueCall();
            return;
        }

        if (Single.Instance.defense_BattleManager.isNowBattle)
        {
            Single.Instance.soundManager.ChaSoundCall(11, false);
            BattlePause();
            return;
        }
        else {
            // Random.Range(6, 9) picks background track 6, 7 or 8.
            Single.Instance.soundManager.BgmCall(Random.Range(6, 9));
            Single.Instance.soundManager.WaveStartSoundOn();
        }
        
        waveStartTextSpriteObj.SetActive(false);
        waveNumWidgetObj.SetActive(true);

        Single.Instance.defense_BattleManager.WaveStart();
        // Starts the per-second DPS loop and shows wave 1 in the counter.
        BattleSecondCountCall();
        WaveCountUIRenew(1);

        Single.Instance.gameManager.ObjSelectDelayTrueCall();
    }

    /// <summary>
    /// Lowers blackBack's alpha from 1 by 0.05 every 0.05 s, which is about twenty steps or one
    /// second, then handles a pending restart and the story guide.
    /// </summary>
    IEnumerator FadeOut()
    {
        blackBack.gameObject.SetActive(true);

        // On a restart, mercenaries are repositioned while the screen is still opaque, and again
        // once it has cleared.
        if (Single.Instance.gameManager.isNowDefenseRestart)
        {
            Single.Instance.defense_BattleManager.MercenaryRePosition();
        }

        // The high depth keeps the overlay above the other widgets during the fade.
        blackBack.depth = 10000;

        blackBack.alpha = 1f;

        bool isgo = true;
        while (isgo)
        {
            blackBack.alpha -= 0.05f;
            yield return new WaitForSeconds(0.05f);
            if (blackBack.alpha <= 0f) {
                blackBack.alpha = 0;
                isgo = false;
            }
        }
        blackBack.gameObject.SetActive(false);

        if (Single.Instance.gameManager.isNowDefenseRestart)
        {
            Single.Instance.defense_BattleManager.MercenaryRePosition();

            if (Single.Instance.gameManager.isNowAutoBattle)
            {
                // Forcing the flag to false first makes the toggle below always switch auto battle
                // on, and AutoBattlOnOff also clears gameManager.isNowAutoBattle.
                isNowAutoBattleOn = false;
                AutoBattlOnOff();
                WaveStartCall();
            }
            Single.Instance.gameManager.isNowDefenseRestart = false;
        }

        // Only the first active story step among 2, 3 and 4 shows its guide message.
        if (Single.Instance.gameManager.isStoryStep[2])
        {
            Single.Instance.gameManager.GuideMessageOutput(2);
        }
        else if (Single.Instance.gameManager.isStoryStep[3])
        {
            Single.Instance.gameManager.GuideMessageOutput(3);
        }
        else if (Single.Instance.gameManager.isStoryStep[4])
        {
            Single.Instance.gameManager.GuideMessageOutput(4);
        }

        yield return null;
    }

    /// <summary>
    /// Shows wave_num as one to three digit sprites and moves the widget 8 units left for each
    /// extra digit. For example, wave 27 sets the sprites to "2" and "7" and places the widget at x
    /// = -8.
    /// </summary>
    public void WaveCountUIRenew(int wave_num)
    {
        string wave_string = wave_num.ToString();

        if (wave_num < 10)
        {
            waveNumWidgetObj.gameObject.transform.localPosition = new Vector3(0, 0, 0);
            waveNumSprite[0].gameObject.SetActive(true);
            waveNumSprite[1].gameObject.SetActive(false);
            waveNumSprite[2].gameObject.SetActive(false);
            waveNumSprite[0].spriteName = wave_string.Substring(0, 1);
        }
        else if (wave_num >= 10 && wave_num < 100) {
            waveNumWidgetObj.gameObject.transform.localPosition = new Vector3(-8, 0, 0);
            waveNumSprite[0].gameObject.SetActive(true);
            waveNumSprite[1].gameObject.SetActive(true);
            waveNumSprite[2].gameObject.SetActive(false);
            waveNumSprite[0].spriteName = wave_string.Substring(0, 1);
            waveNumSprite[1].spriteName = wave_string.Substring(1, 1);
        }
        else {
            waveNumWidgetObj.gameObject.transform.localPosition = new Vector3(-16, 0, 0);
            waveNumSprite[0].gameObject.SetActive(true);
            waveNumSprite[1].gameObject.SetActive(true);
            waveNumSprite[2].gameObject.SetActive(true);
            waveNumSprite[0].spriteName = wave_string.Substring(0, 1);
            waveNumSprite[1].spriteName = wave_string.Substring(1, 1);
            waveNumSprite[2].spriteName = wave_string.Substring(2, 1);
        }
    }

    /// <summary>
    /// Hides the start/pause button for the boss fight and passes -1, which makes the banner show
    /// the boss sprite instead of digits.
    /// </summary>
    public void BossBattleStart()
    {
        waveStartBtnObj.SetActive(false);
        bossHPSliderObj.SetActive(true);
        Single.Instance.soundManager.BgmCall(9);
        StartCoroutine(WaveStartOutPut(-1));
    }

    /// <summary>
    /// The counter is updated before the banner animation starts.
    /// </summary>
    public void WaveStartOutputCall(int wave_num)
    {
        WaveCountUIRenew(wave_num);
        StartCoroutine(WaveStartOutPut(wave_num));
    }

    /// <summary>
    /// Banner timeline: scale in over 0.2 s and hold until 0.5 s, slide the digits from x 800 to
    /// 100, drift to -100 on a 1 s tween, play the wave sound 0.6 s into the drift, then slide out
    /// to -1000 and scale back down. The whole sequence takes about 2.2 s.
    /// </summary>
    IEnumerator WaveStartOutPut(int wave_num)
    {
        string st_wave_num = wave_num.ToString();
        waveOutputWaveNumWidgetObj.transform.localPosition = new Vector3(800, 0, 0);

        if (wave_num == -1)
        {
            waveTextSrite.gameObject.SetActive(false);
            waveOutputWaveNumSprite[0].gameObject.SetActive(false);
            waveOutputWaveNumSprite[1].gameObject.SetActive(false);
            waveOutputWaveNumSprite[2].gameObject.SetActive(false);
            bossBattleSprite.SetActive(true);
        }
        else
        {
            bossBattleSprite.SetActive(false);
            waveTextSrite.gameObject.SetActive(true);
            if (wave_num < 10)
            {
                waveOutputWaveNumSprite[0].gameObject.SetActive(true);
                waveOutputWaveNumSprite[1].gameObject.SetActive(false);
                waveOutputWaveNumSprite[2].gameObject.SetActive(false);
                waveOutputWaveNumSprite[0].spriteName = st_wave_num.Substring(0, 1);
            }
            else if (wave_num >= 10 && wave_num < 100)
            {
                waveOutputWaveNumSprite[0].gameObject.SetActive(true);
                waveOutputWaveNumSprite[1].gameObject.SetActive(true);
                waveOutputWaveNumSprite[2].gameObject.SetActive(false);
                waveOutputWaveNumSprite[0].spriteName = st_wave_num.Substring(0, 1);
                waveOutputWaveNumSprite[1].spriteName = st_wave_num.Substring(1, 1);
            }
            else
            {
                waveOutputWaveNumSprite[0].gameObject.SetActive(true);
                waveOutputWaveNumSprite[1].gameObject.SetActive(true);
                waveOutputWaveNumSprite[2].gameObject.SetActive(true);
                waveOutputWaveNumSprite[0].spriteName = st_wave_num.Substring(0, 1);
                waveOutputWaveNumSprite[1].spriteName = st_wave_num.Substring(1, 1);
                waveOutputWaveNumSprite[2].spriteName = st_wave_num.Substring(2, 1);
            }
        }

        waveOutputWidgetObj.SetActive(true);

        waveOutputWidgetTS.from.y = 0.1f;
        waveOutputWidgetTS.to.y = 1f;
        waveOutputWidgetTS.duration = 0.2f;
        // ResetToBeginning before enabling makes each tween replay from its newly set from value.
        waveOutputWidgetTS.ResetToBeginning();
        waveOutputWidgetTS.enabled = true;
        yield return new WaitForSeconds(0.5f);

        waveOutputWaveWidgetTP.from.x = 800;
        waveOutputWaveWidgetTP.to.x = 100;
        waveOutputWaveWidgetTP.duration = 0.2f;
        waveOutputWaveWidgetTP.ResetToBeginning();
        waveOutputWaveWidgetTP.enabled = true;

        yield return new WaitForSeconds(0.2f);

        waveOutputWaveWidgetTP.from.x = 100;
        waveOutputWaveWidgetTP.to.x = -100;
        waveOutputWaveWidgetTP.duration = 1f;
        waveOutputWaveWidgetTP.ResetToBeginning();
        waveOutputWaveWidgetTP.enabled = true;

        yield return new WaitForSeconds(0.6f);

        Single.Instance.soundManager.WaveAddSoundOn();

        yield return new WaitForSeconds(0.4f);

        // This exit tween replaces the drift just as the drift's 1 s duration runs out.
        waveOutputWaveWidgetTP.from.x = -100;
        waveOutputWaveWidgetTP.to.x = -1000;
        waveOutputWaveWidgetTP.duration = 0.2f;
        waveOutputWaveWidgetTP.ResetToBeginning();
        waveOutputWaveWidgetTP.enabled = true;

        yield return new WaitForSeconds(0.3f);

        waveOutputWidgetTS.from.y = 1f;
        waveOutputWidgetTS.to.y = 0.1f;
        waveOutputWidgetTS.duration = 0.2f;
        waveOutputWidgetTS.ResetToBeginning();
        waveOutputWidgetTS.enabled = true;

        yield return new WaitForSeconds(0.2f);

        waveOutputWidgetObj.SetActive(false);

        yield return null;
    }

    public void BattleEnd_Victory()
    {
        Single.Instance.soundManager.BgmOffCall();
        StartCoroutine(GameEndUIOutput(true));
        // Stops the battle clock, so the DPS averages stay frozen at the final second count.
        isBattleSeceonCount = false;
    }

    public void BattleEnd_Defeat()
    {
        Single.Instance.soundManager.BgmOffCall();
        StartCoroutine(GameEndUIOutput(false));
        isBattleSeceonCount = false;
    }

    /// <summary>
    /// Marks the battle as ended at once, waits one second, then brings the end widget from its
    /// parked position to the origin.
    /// </summary>
    IEnumerator GameEndUIOutput(bool is_victory)
    {
        Single.Instance.defense_BattleManager.isNowBattleEnd = true;
        yield return new WaitForSeconds(1f);
        battleEndUIWidgetTR.localPosition = Vector3.zero;
        Single.Instance.soundManager.DefenseClearSoundOn();

        float text_delay_time = 0;
        // Victory also enables the effect camera and holds the text longer before its tweens play
        // (1 s against 0.5 s); the text rises to y 250 on victory or y 200 on defeat.
        if (is_victory)
        {
            uiEffCamera.SetActive(true);
            imgBigText2DSprite.sprite2D = Resources.Load("UI/ImgText_Clear", typeof(Sprite)) as Sprite;
            text_delay_time = 1f;

            imgBigTextTP.to.y = 250;
        }
        else
        {
            imgBigText2DSprite.sprite2D = Resources.Load("UI/ImgText_Defeat", typeof(Sprite)) as Sprite;
            text_delay_time = 0.5f;
            imgBigTextTP.to.y = 200;
        }
        imgBigText2DSprite.transform.localPosition = new Vector3(0, 0, 0);
        bossHPSliderObj.SetActive(false);

        yield return new WaitForSeconds(text_delay_time);

        // These tweens are enabled without a reset, so they play from whatever state their
        // components already hold.
        imgBigTextTS.enabled = true;
        imgBigTextTP.enabled = true;

        yield return null;
    }
    
    /// <summary>
    /// Must run after UI_Ini has cached the labels and check sprites from ui_BattleInfo.
    /// </summary>
    public void BattleDataInfoUIInit()
    {
        mainDpsLabel.text = 0.ToString();
        hightDpsLabel.text = 0.ToString();
        everageHpsLabel.text = 0.ToString();

        dpsOnCheckSpriteObj.SetActive(false);
        hpsOnCheckSpriteObj.SetActive(false);
        autoOnCheckSpriteObj.SetActive(false);
    }

    /// <summary>
    /// Switches the info panel between x = -5000 (hidden) and gameManager.uiRightAddValue (shown).
    /// </summary>
    public void BattleDataInfoOnOff()
    {
        if (isBattleDataUIOn) {
            ui_BattleInfo.myTr.localPosition = new Vector3(-5000, 0, 0);
            isBattleDataUIOn = false;
        }
        else {
            ui_BattleInfo.myTr.localPosition = new Vector3(Single.Instance.gameManager.uiRightAddValue, 0, 0);
            isBattleDataUIOn = true;
        }
    }

    /// <summary>
    /// The DPS and HPS overlays exclude each other. Turning DPS on while HPS is on calls
    /// MercenaryHpsOnOff, whose off branch keeps the DPS name colour (isNowMercenaryDpsOn is
    /// already true) and restores the level text. Colour index 1 marks DPS, 2 marks HPS and 0 means
    /// neither.
    /// </summary>
    public void MercenaryDpsOnOff()
    {
        Single.Instance.gameManager.isNowObjSelect = false;

        if (isNowMercenaryDpsOn) {
            isNowMercenaryDpsOn = false;
            dpsOnCheckSpriteObj.SetActive(false);
            if (!isNowMercenaryHpsOn) {
                MercenaryNameColorChange(0);
            }
            MercenaryLevelOutput();
        }
        else {
            isNowMercenaryDpsOn = true;
            dpsOnCheckSpriteObj.SetActive(true);
            MercenaryNameColorChange(1);
            if (isNowMercenaryHpsOn)
            {
                MercenaryHpsOnOff();
            }
        }

        Single.Instance.gameManager.ObjSelectDelayTrueCall();
    }

    /// <summary>
    /// Works like MercenaryDpsOnOff with the two flags' roles swapped.
    /// </summary>
    public void MercenaryHpsOnOff()
    {
        Single.Instance.gameManager.isNowObjSelect = false;

        if (isNowMercenaryHpsOn) {
            isNowMercenaryHpsOn = false;
            hpsOnCheckSpriteObj.SetActive(false);
            if (!isNowMercenaryDpsOn)
            {
                MercenaryNameColorChange(0);
            }
            MercenaryLevelOutput();
        }
        else {
            isNowMercenaryHpsOn = true;
            hpsOnCheckSpriteObj.SetActive(true);
            MercenaryNameColorChange(2);
            if (isNowMercenaryDpsOn)
            {
                MercenaryDpsOnOff();
            }
        }

        Single.Instance.gameManager.ObjSelectDelayTrueCall();
    }

    /// <summary>
    /// Refused with a brief message while defense_BattleManager.isNowTry is set. Switching on also
    /// clears gameManager.isNowAutoBattle, so the carry-over request from WaveFirstReStart is used
    /// only once.
    /// </summary>
    public void AutoBattlOnOff()
    {
        Single.Instance.gameManager.isNowObjSelect = false;

        if (Single.Instance.defense_BattleManager.isNowTry)
        {
            Single.Instance.gameManager.BrieflyMessageCall(739, 751);
            Single.Instance.gameManager.ObjSelectDelayTrueCall();
            return;
        }
        if (isNowAutoBattleOn) {
            isNowAutoBattleOn = false;
            autoOnCheckSpriteObj.SetActive(false);
            Single.Instance.gameManager.pcAction.AutoBattleOnOff(false);
            Single.Instance.gameManager.ui_quickSlot.AutoBattleStop();
            Single.Instance.defense_BattleManager.AutoBattle_HealCheckStop();
        }
        else {
            isNowAutoBattleOn = true;
            Single.Instance.gameManager.isNowAutoBattle = false;
            autoOnCheckSpriteObj.SetActive(true);
            Single.Instance.gameManager.pcAction.AutoBattleOnOff(true);
            Single.Instance.gameManager.ui_quickSlot.AutoBattleStart();
            Single.Instance.defense_BattleManager.AutoBattle_HealCheckStart();
        }

        Single.Instance.gameManager.ObjSelectDelayTrueCall();
    }

    /// <summary>
    /// Skips empty mercenary slots among the twelve.
    /// </summary>
    void MercenaryNameColorChange(int color_num)
    {
        for (int i = 0; i < 12; i++)
        {
            if (Single.Instance.defense_BattleManager.mercenaryAction[i] != null)
            {
                Single.Instance.defense_BattleManager.mercenaryAction[i].MyLevelColorCahnge(color_num);
            }
        }
    }

    void MercenaryLevelOutput()
    {
        for (int i = 0; i < 12; i++)
        {
            if (Single.Instance.defense_BattleManager.mercenaryAction[i] != null)
            {
                Single.Instance.defense_BattleManager.mercenaryAction[i].MyLevelOutput();
            }
        }
    }

    /// <summary>
    /// The flag lets BattleEnd_Victory and BattleEnd_Defeat freeze the count while the loop itself
    /// keeps running.
    /// </summary>
    public void BattleSecondCountCall()
    {
        isBattleSeceonCount = true;
        StartCoroutine(BattleSecondCount());
    }

    /// <summary>
    /// Once a second, while counting is on, the clock gains one second, and the team damage and
    /// heal per second and the best DPS so far are recalculated. The labels are rewritten as each
    /// slot is added, so after the twelfth slot they show the whole team. For example, 1200 total
    /// damage after 60 s puts 20 on the main label.
    /// </summary>
    IEnumerator BattleSecondCount()
    {
        while (true) {
            yield return new WaitForSeconds(1f);
            if (isBattleSeceonCount) {
                battleContinueSecond++;
            }
            ulong total_dmg = 0;
            ulong total_hp = 0;
            for (int i = 0; i < 12; i++)
            {
                total_dmg += mercenaryTotalDamage[i];

                ulong mercenary_dps = (ulong)((float)total_dmg / battleContinueSecond);
                nowAverageDps = mercenary_dps;
                if (highDps < mercenary_dps) {
                    highDps = mercenary_dps;
                }
                hightDpsLabel.text = highDps.ToString();
                mainDpsLabel.text = mercenary_dps.ToString();

                total_hp += mercenaryTotalHeal[i];

                ulong mercenary_hps = (ulong)((float)total_hp / battleContinueSecond);
                everageHpsLabel.text = mercenary_hps.ToString();

                if (isNowMercenaryDpsOn) {
                    for (int j = 0; j < 12; j++)
                    {
                        if (Single.Instance.defense_BattleManager.mercenaryAction[i] != null)
                        {
                            ulong st_mercenary_dps = (ulong)((float)mercenaryTotalDamage[i] / battleContinueSecond);
                            Single.Instance.defense_BattleManager.mercenaryAction[i].MyLevelBattleInfoOutput(st_mercenary_dps);
                        }
                    }
                }

                if (isNowMercenaryHpsOn) {
                    for (int j = 0; j < 12; j++)
                    {
                        if (Single.Instance.defense_BattleManager.mercenaryAction[i] != null)
                        {
                            ulong st_mercenary_hps = (ulong)((float)mercenaryTotalHeal[i] / battleContinueSecond);
                            Single.Instance.defense_BattleManager.mercenaryAction[i].MyLevelBattleInfoOutput(st_mercenary_hps);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs for every kill: a 49 percent gold roll, then the box roll every time. Gold = r +
    /// (int)(r × addBattleGoldRate) + 1, with r drawn from the getGoldNum range. For example, r =
    /// 15 and a rate of 0.5 give 15 + 7 + 1 = 23.
    /// </summary>
    public void GoldGetCheck(Vector3 mon_pos, int mon_grade)
    {

        if (goldGetRate > Random.Range(1, 101)) {
            int value = Random.Range(getGoldNum[0], getGoldNum[1]);
            value = value + (int)(value * Single.Instance.gameManager.ui_PCState.addBattleGoldRate) + 1;
            Single.Instance.gameManager.HaveGoldChange(value);
            Single.Instance.soundManager.GetGoldSoundOn();

            // The coin effect is moved to the monster's position and replayed.
            getGoldEffTR[nowGoldGetEffNum].localPosition = mon_pos;
            getGoldPS[nowGoldGetEffNum].Play();
            nowGoldGetEffNum++;
            if (nowGoldGetEffNum == 5) {
                nowGoldGetEffNum = 0;
            }
        }

        BoxGetCheck(mon_pos, mon_grade);
    }

    /// <summary>
    /// mon_grade 0 drops a box 9 percent of the time, and any positive grade always drops one. A
    /// second roll decides whether the box is graded (5 percent for mon_grade 0, 50 for grade 1,
    /// always for grade 2); failing it places a grade-0 box with false instead of true as Mesetup's
    /// fourth argument.
    /// </summary>
    public void BoxGetCheck(Vector3 mon_pos, int mon_grade)
    {
        int get_box_rate = boxGetRate;
        if (mon_grade > 0) {
            get_box_rate = 101;
        }
        if (get_box_rate > Random.Range(1, 101)) {
            int box_grade_rate = 5;
            if (mon_grade == 1) {
                box_grade_rate = 50;
            }
            if (mon_grade == 2) {
                box_grade_rate = 101;
            }
            if (box_grade_rate >= Random.Range(1, 101)) {
                int box_grade = 0;
                // Each step upgrades only when its rate is below the roll. For example, with
                // orcBoxGradeRate[0] = 70 the box reaches grade 1 only for r 71 to 100, a 30
                // percent chance. Each later step requires all earlier ones to have passed.
                if (orcBoxGradeRate[0] < Random.Range(1, 101))
                {
                    box_grade = 1;
                    if (orcBoxGradeRate[1] < Random.Range(1, 101))
                    {
                        box_grade = 2;
                        if (orcBoxGradeRate[2] < Random.Range(1, 101))
                        {
                            box_grade = 3;
                            if (orcBoxGradeRate[3] < Random.Range(1, 101))
                            {
                                box_grade = 4;
                                if (orcBoxGradeRate[4] < Random.Range(1, 101)) {
                                    box_grade = 5;
                                }
                            }
                        }
                    }
                }

                bool isBossFirstKill = false;
                // For a boss, BossNowKillNum keeps the highest level killed. BossFirstKillNum
                // advances only on the first kill at a new highest level, which also sets
                // firstBossKillNum, flags the drop as a first kill and raises the box to at least
                // grade 2.
                if (mon_grade == 2) {
                    int boss_first_kill_num = SPrefs.GetInt("BossFirstKillNum");
                    UnityEngine.Debug.Log("이 전 포 킬 넘" + boss_first_kill_num);
                    if (SPrefs.GetInt("BossNowKillNum") < nowDefenseBattleLevel) {
                        SPrefs.SetInt("BossNowKillNum", nowDefenseBattleLevel);
                    }
                    UnityEngine.Debug.Log("보 스 나 우 킬 넘" + boss_first_kill_num);
                    if (boss_first_kill_num < nowDefenseBattleLevel)
                    {
                        SPrefs.SetInt("BossFirstKillNum", nowDefenseBattleLevel);
                        Single.Instance.defense_BattleManager.firstBossKillNum = nowDefenseBattleLevel;

                        // When the stored first-kill level becomes 4, a fixed package list is
                        // granted through PackageAdd.
                        if (SPrefs.GetInt("BossFirstKillNum") == 4) {
                            ArrayList package_add_list = new ArrayList();
                            package_add_list.Add(794);
                            package_add_list.Add(795);
                            package_add_list.Add(1136);
                            package_add_list.Add(1);
                            package_add_list.Add(0);
                            package_add_list.Add(0);
                            package_add_list.Add(0);
                            package_add_list.Add(0);
                            package_add_list.Add(0);
                            package_add_list.Add(0);
                            package_add_list.Add(0);
                            package_add_list.Add(0);
                            package_add_list.Add(0);
                            package_add_list.Add(0);
                            package_add_list.Add(0);
                            package_add_list.Add(0);
                            package_add_list.Add(0);
                            Single.Instance.gameManager.PackageAdd(package_add_list);
                        }

                        isBossFirstKill = true;
                            boss_first_kill_num += 1;
                        if (box_grade < 2) {
                            box_grade = 2;
                        }
                    }
                }

                // If every slot of the chosen grade is busy, a brief message is shown and nothing
                // drops.
                int box_num = GetUseBoxNum(box_grade);
                if (box_num == -1)
                {
                    Single.Instance.gameManager.BrieflyMessageCall(665, 666);
                    return;
                }
                orcBoxObj[box_grade][box_num].SetActive(true);

                bool is_lock = false;
                if (nowDefenseBattleLevel > 5) {
                    switch (box_grade)
                    {
                        case 2:
                            if (50 < Random.Range(1, 101))
                            {
                                is_lock = true;
                            }
                            break;
                        case 3:
                            if (40 < Random.Range(1, 101))
                            {
                                is_lock = true;
                            }
                            break;
                        case 4:
                            is_lock = true;
                            break;
                        case 5:
                            is_lock = true;
                            break;
                    }
                }
                is_lock = false;
                orcBoxAction[box_grade][box_num].Mesetup(mon_pos, nowDefenseBattleLevel, false, true, mon_grade, isBossFirstKill);
                // The slot stays busy until the box calls BoxGetCall with the same grade and slot
                // index.
                isBoxNowUseidle[box_grade][box_num] = false;
            }
            else
            {
                int box_num = GetUseBoxNum(0);
                if (box_num == -1)
                {
                    Single.Instance.gameManager.BrieflyMessageCall(665, 666);
                    return;
                }
                orcBoxObj[0][box_num].SetActive(true);
                orcBoxAction[0][box_num].Mesetup(mon_pos, nowDefenseBattleLevel, false, false, mon_grade, false);
                isBoxNowUseidle[0][box_num] = false;
            }
        }
    }

    /// <summary>
    /// Frees the slot first, then rolls the contents and queues them. need_item_count comes from
    /// Random.Range(dropTable[0], dropTable[1]) with the upper bound excluded, and slots beyond the
    /// count stay 0. mon_grade 1 forces a single scroll; mon_grade 2 keeps the rolled count but
    /// draws scrolls. Any other grade leaves all three ids at zero while the count stays as rolled.
    /// </summary>
    public void BoxGetCall(int box_grade, int box_index, bool is_lock, bool is_white_qeuip, int box_num, int mon_grade, bool is_boss_first_kill)
    {
        isBoxNowUseidle[box_grade][box_num] = true;

        if (is_lock)
        {
        }
        else
        {
            int need_item_count = Random.Range(dropTable[0], dropTable[1]);
            int[] get_need_item_id = new int[3];
            int[] get_need_item_num = new int[3];

            switch (mon_grade)
            {
                case 0:
                    for (int i = 0; i < 3; i++)
                    {
                        if (i < need_item_count)
                        {
                            get_need_item_id[i] = needItemList[Random.Range(0, needItemList.Length)];
                            get_need_item_num[i] = Random.Range(dropTable[2], dropTable[3]);
                        }
                        else
                        {
                            get_need_item_id[i] = 0;
                            get_need_item_num[i] = 0;
                        }
                    }
                    break;
                case 1:
                    need_item_count = 1;
                    for (int i = 0; i < 1; i++) {
                        if (i < need_item_count)
                        {
                            get_need_item_id[i] = scrollItemList[Random.Range(0, scrollItemList.Length)];
                            get_need_item_num[i] = Random.Range(1, 3);
                        }
                        else
                        {
                            get_need_item_id[i] = 0;
                            get_need_item_num[i] = 0;
                        }
                    }
                    break;
                case 2:
                    for (int i = 0; i < 3; i++)
                    {
                        if (i < need_item_count)
                        {
                            get_need_item_id[i] = scrollItemList[Random.Range(0, scrollItemList.Length)];
                            get_need_item_num[i] = Random.Range(1, 3);
                        }
                        else
                        {
                            get_need_item_id[i] = 0;
                            get_need_item_num[i] = 0;
                        }
                    }
                    break;
            }
            

            int get_equip_item_id = 0;
            if (isHealerWeaponDrop)
            {
                get_equip_item_id = equipItemList[Random.Range(0, equipItemList.Length)];
            }
            else {
                // Random.Range with int arguments excludes its max, so without the healer flag the
                // last entry of equipItemList is never chosen.
                get_equip_item_id = equipItemList[Random.Range(0, equipItemList.Length-1)];
            }
            // Builds an encoded equipment id: the item id, a three-digit bonus, then "00". Grade 1
            // draws 1 to 29 and pads it, so id 123 with bonus 7 gives "12300700" and bonus 15
            // gives "12301500". Grades 2 and 3 (30 to 99) add one zero, grade 4 (100 to 149) adds
            // none, and grade 5 draws from 100 up to dropTable[13] minus one. Grade 0 keeps the
            // plain id only when is_white_qeuip is set; otherwise it drops no equipment.
            string str_buff_rate = string.Empty;
            int buff_rate = 0;
            switch (box_grade)
            {
                case 0:
                    if (!is_white_qeuip) {
                        get_equip_item_id = 0;
                    }
                    else {
                        str_buff_rate = get_equip_item_id.ToString();
                    }
                    break;
                case 1:
                    buff_rate = Random.Range(1, 30);
                    string zero_case1 = "0";
                    if (buff_rate < 10) {
                        zero_case1 = "00";
                    }
                    str_buff_rate = get_equip_item_id.ToString() + zero_case1 + buff_rate.ToString() + "00";
                    break;
                case 2:
                    buff_rate = Random.Range(30, 60);
                    string zero_case2 = "0";
                    str_buff_rate = get_equip_item_id.ToString() + zero_case2 + buff_rate.ToString() + "00";
                    break;
                case 3:
                    buff_rate = Random.Range(60, 100);
                    string zero_case3 = "0";
                    str_buff_rate = get_equip_item_id.ToString() + zero_case3 + buff_rate.ToString() + "00";
                    break;
                case 4:
                    buff_rate = Random.Range(100, 150);
                    str_buff_rate = get_equip_item_id.ToString() + buff_rate.ToString() + "00";
                    break;
                case 5:
                case 6:
                    buff_rate = Random.Range(100, dropTable[13]);
                    str_buff_rate = get_equip_item_id.ToString() + buff_rate.ToString() + "00";
                    break;
            }

            // A plain grade-0 id parses back unchanged. With a three-digit id, the encoded form
            // has eight digits and so exceeds 9999999, which is the test BoxGetUIOutput uses to
            // tell the two forms apart.
            if (get_equip_item_id != 0)
            {
                get_equip_item_id = int.Parse(str_buff_rate);
            }
            // Shared layout with BoxGetUIOutput: [count, id0, num0, id1, num1, id2, num2, equip].
            int[] get_list = new int[8] { need_item_count,
                get_need_item_id[0], get_need_item_num[0],
                get_need_item_id[1], get_need_item_num[1],
                get_need_item_id[2], get_need_item_num[2],
                get_equip_item_id
            };

            // The inventory receives flat id-and-amount pairs, skipping zero ids; equipment always
            // has an amount of one.
            ArrayList get_item_list = new ArrayList();
            if (get_list[1] > 0)
            {
                get_item_list.Add(get_list[1]);
                get_item_list.Add(get_list[2]);
            }
            if (get_list[3] > 0)
            {
                get_item_list.Add(get_list[3]);
                get_item_list.Add(get_list[4]);
            }
            if (get_list[5] > 0)
            {
                get_item_list.Add(get_list[5]);
                get_item_list.Add(get_list[6]);
            }
            if (get_list[7] > 0)
            {
                get_item_list.Add(get_list[7]);
                get_item_list.Add(1);
            }

            // A non-empty returned list triggers the brief message, and the display queue is fed
            // either way.
            ArrayList add_result_list = Single.Instance.gameManager.inventoryAction.ItemAddCall(get_item_list, Single.Instance.gameManager.isNowInventoryOpen);
            if (add_result_list.Count > 0)
            {
                Single.Instance.gameManager.BrieflyMessageCall(57, 85);
            }
            BoxGetItemListAdd(get_list);
        }
    }

    /// <summary>
    /// Appends the result to the queue. A running display loop will reach the new entry on its own;
    /// otherwise any stale handle is stopped and a new loop is started.
    /// </summary>
    private void BoxGetItemListAdd(int[] get_list)
    {
        getBoxItemList.Add(get_list);

        if (isNowGetUI) {
            return;
        }
        else {
            if (Coru_BoxGetUIOutput != null) {
                StopCoroutine(Coru_BoxGetUIOutput);
                Coru_BoxGetUIOutput = null;
            }
            Coru_BoxGetUIOutput = BoxGetUIOutput();
            StartCoroutine(Coru_BoxGetUIOutput);
        }
    }

    /// <summary>
    /// Shows queued results one per pass. It opens the item panel once, lays out one to three slots
    /// from the count in entry 0, fades them in, shows or hides the equipment panel, holds for 2 s,
    /// then removes the entry. When the queue is empty, every flag and panel is reset and the
    /// handle is cleared.
    /// </summary>
    IEnumerator BoxGetUIOutput()
    {
        isNowGetUI = true;
        bool is_go = true;
        while (is_go)
        {
            if (!isNeedItemBackOpen) {
                isNeedItemBackOpen = true;
                needItemGetBackObj.SetActive(true);

                needItemGetBackTH.from = 10;
                needItemGetBackTH.to = 120;
                needItemGetBackTH.duration = 0.1f;
                needItemGetBackTH.ResetToBeginning();
                needItemGetBackTH.enabled = true;

                yield return new WaitForSeconds(0.2f);
            }

            int[] get_item_list = (int[])getBoxItemList[0];

            needItemSlotGroupObj.SetActive(true);
            needItemSlotGroupWidget.alpha = 0;

            // Slot positions centre the row: one slot sits at x 1.7, two at about ±37, and three
            // at -73.6, 1.7 and 77. A count outside 1 to 3 leaves the slots as the previous entry
            // set them.
            switch (get_item_list[0])
            {
                case 1:
                    needItemGetSlotTr[1].gameObject.SetActive(false);
                    needItemGetSlotTr[2].gameObject.SetActive(false);
                    needItemGetSlotTr[0].localPosition = new Vector3(1.7f, 165.2f, 0);
                    // Column 1 of an itemData row holds the icon sprite name.
                    needItemGetIconSprite[0].spriteName = Single.Instance.gameData.itemData[get_item_list[1]][1].ToString();
                    needItemGetNumLabel[0].text = get_item_list[2].ToString();
                    break;
                case 2:
                    needItemGetSlotTr[1].gameObject.SetActive(true);
                    needItemGetSlotTr[2].gameObject.SetActive(false);
                    needItemGetSlotTr[0].localPosition = new Vector3(-36.9f, 165.2f, 0);
                    needItemGetSlotTr[1].localPosition = new Vector3(38.4f, 165.2f, 0);
                    needItemGetIconSprite[0].spriteName = Single.Instance.gameData.itemData[get_item_list[1]][1].ToString();
                    needItemGetNumLabel[0].text = get_item_list[2].ToString();

                    Debug.Log(get_item_list[3]);

                    needItemGetIconSprite[1].spriteName = Single.Instance.gameData.itemData[get_item_list[3]][1].ToString();
                    needItemGetNumLabel[1].text = get_item_list[4].ToString();
                    break;
                case 3:
                    needItemGetSlotTr[1].gameObject.SetActive(true);
                    needItemGetSlotTr[2].gameObject.SetActive(true);
                    needItemGetSlotTr[0].localPosition = new Vector3(-73.6f, 165.2f, 0);
                    needItemGetSlotTr[1].localPosition = new Vector3(1.7f, 165.2f, 0);
                    needItemGetSlotTr[2].localPosition = new Vector3(77f, 165.2f, 0);

                    needItemGetIconSprite[0].spriteName = Single.Instance.gameData.itemData[get_item_list[1]][1].ToString();
                    needItemGetNumLabel[0].text = get_item_list[2].ToString();
                    needItemGetIconSprite[1].spriteName = Single.Instance.gameData.itemData[get_item_list[3]][1].ToString();
                    needItemGetNumLabel[1].text = get_item_list[4].ToString();
                    needItemGetIconSprite[2].spriteName = Single.Instance.gameData.itemData[get_item_list[5]][1].ToString();
                    needItemGetNumLabel[2].text = get_item_list[6].ToString();
                    break;
            }

            // Ten steps of 0.1 alpha, 0.025 s apart, fade the row in over about a quarter of a
            // second.
            for (int i = 0; i < 10; i++) {
                needItemSlotGroupWidget.alpha += 0.1f;
                yield return new WaitForSeconds(0.025f);
            }

            if (get_item_list[7] > 0)
            {
                // The backing panel opens once and stays open between equip items, until an item
                // without equip or the end of the queue closes it.
                if (!isEquipItemBackOpen)
                {
                    isEquipItemBackOpen = true;
                    equipGetBackObj.SetActive(true);

                    equipGetBackTH.from = 10;
                    equipGetBackTH.to = 140;
                    equipGetBackTH.duration = 0.1f;
                    equipGetBackTH.ResetToBeginning();
                    equipGetBackTH.enabled = true;

                    yield return new WaitForSeconds(0.2f);
                }
                int get_equip_item_id = 0;
                int get_equip_item_grade = 0;
                // Values above 9999999 are the encoded form from BoxGetCall: the first three
                // digits give the item id (12301500 gives 123) and GetMItemGrade gives the grade.
                // Smaller values are plain ids and use grade colour 0.
                if (get_item_list[7] > 9999999)
                {
                    get_equip_item_id = int.Parse(get_item_list[7].ToString().Substring(0, 3));
                    get_equip_item_grade = Single.Instance.gameData.GetMItemGrade(get_item_list[7]);
                }
                else
                {
                    get_equip_item_id = get_item_list[7];
                }

                equipItemSlotGroupObj.SetActive(true);
                equipItemSlotGroupWidget.alpha = 0;
                // Column 0 of the itemData row selects the icon atlas, and column 1 the sprite
                // within it.
                equipItemIconSprite.atlas = Single.Instance.gameData.itemIconAtlas[Single.Instance.gameData.itemData[get_equip_item_id][0]];
                equipItemIconSprite.spriteName = Single.Instance.gameData.itemData[get_equip_item_id][1].ToString();
                equipItemNameLabel.text = Single.Instance.textData.itemName[Single.Instance.gameManager.nowLanguageType][get_equip_item_id];
                equipItemNameLabel.color = Single.Instance.gameData.gradeColor[get_equip_item_grade];

                for (int i = 0; i < 10; i++) {
                    equipItemSlotGroupWidget.alpha += 0.1f;
                    yield return new WaitForSeconds(0.025f);
                }
            }
            else {
                isEquipItemBackOpen = false;
                equipGetBackObj.SetActive(false);
                equipItemSlotGroupObj.SetActive(false);
            }

            // Each result stays on screen for 2 s after its fade-in.
            yield return new WaitForSeconds(2f);

            getBoxItemList.RemoveAt(0);
            if (getBoxItemList.Count <= 0)
            {
                is_go = false;
            }
                
        }
        isNowGetUI = false;
        isNeedItemBackOpen = false;
        isEquipItemBackOpen = false;

        needItemGetBackObj.SetActive(false);
        needItemSlotGroupObj.SetActive(false);

        equipGetBackObj.SetActive(false);
        equipItemSlotGroupObj.SetActive(false);

        Coru_BoxGetUIOutput = null;
        yield return null;
    }

    

    /// <summary>
    /// Returns the first slot of the grade that is both marked idle and reports isMeActive false,
    /// or -1 if there is none; callers treat -1 as a full pool.
    /// </summary>
    int GetUseBoxNum(int grade_num)
    {
        for (int i = 0; i < isBoxNowUseidle[grade_num].Length; i++) {
            if (isBoxNowUseidle[grade_num][i])
            {
                if (!orcBoxAction[grade_num][i].isMeActive)
                {
                    return i;
                }
            }
        }

        return -1;
    }

    /// <summary>
    /// Returns the first box in use, scanning grades from 0 upward and slots in order, or null when
    /// every box is idle.
    /// </summary>
    public TreasureBoxAction GetActiveBox()
    {
        for (int i = 0; i < 6; i++) {
            for (int j = 0; j < orcBoxMaxNum[i]; j++) {
                if (!isBoxNowUseidle[i][j])
                {
                    return orcBoxAction[i][j];
                }
            }
        }
        return null;
    }

    public void GoToHomeStart()
    {
        StartCoroutine(GoToHome());
    }

    /// <summary>
    /// Shows a 15-second countdown with text entry 774 and calls worldMapAction.GotoHome when it
    /// reaches zero. The ticks use scaled time, so pausing stops the count.
    /// </summary>
    IEnumerator GoToHome()
    {
        gotoHomeCountWidgetObj.SetActive(true);
        countMessageLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][774];
        int count_num = 15;
        gotoHomeCountLabel.text = count_num.ToString();

        while (true)
        {
            yield return new WaitForSeconds(1.0f);

            count_num--;
            gotoHomeCountLabel.text = count_num.ToString();
            if (count_num <= 0) {
                Single.Instance.gameManager.worldMapAction.GotoHome();
            }
        }
    }

    public void WaveFirstStartCall(int count_num)
    {
        StartCoroutine(WaveFirstStart(count_num));
    }

    /// <summary>
    /// Uses the same countdown widget with text entry 775, counts down from the given count_num,
    /// and calls WaveFirstReStart at zero.
    /// </summary>
    IEnumerator WaveFirstStart(int count_num)
    {
        gotoHomeCountWidgetObj.SetActive(true);
        countMessageLabel.text = Single.Instance.textData.textValue[Single.Instance.gameManager.nowLanguageType][775];
        gotoHomeCountLabel.text = count_num.ToString();

        while (true)
        {
            yield return new WaitForSeconds(1.0f);

            count_num--;
            gotoHomeCountLabel.text = count_num.ToString();
            if (count_num <= 0)
            {
                WaveFirstReStart();
            }
        }
    }

    /// <summary>
    /// Marks the next scene as a restart and carries the auto-battle choice across SceneChange(10,
    /// true); FadeOut in the new scene reads both flags.
    /// </summary>
    public void WaveFirstReStart()
    {
        Single.Instance.gameManager.isNowDefenseRestart = true;
        Single.Instance.gameManager.isNowAutoBattle = isNowAutoBattleOn;
        Single.Instance.gameManager.SceneChange(10, true);
    }

    /// <summary>
    /// Mutes the background music, hides the shared UI, shows the dimmed overlay and the play
    /// button, and sets Time.timeScale to 0. That halts every WaitForSeconds coroutine in this
    /// class until RePlay.
    /// </summary>
    public void BattlePause()
    {
        Single.Instance.soundManager.bgmAS.volume = 0;
        Single.Instance.gameManager.GlobalBottomUIOnOff(false);
        Single.Instance.gameManager.QuickSlotUIOnOff(false);
        Single.Instance.gameManager.CurrencyUIOnOff(false);
        blackBack.gameObject.SetActive(true);
        blackBack.alpha = 0.6f;
        playBtnObj.SetActive(true);
        Time.timeScale = 0;
    }

    /// <summary>
    /// Reverses BattlePause step by step, setting background music to bgmMaxVolum rather than to
    /// its volume before the pause, and re-enables object selection.
    /// </summary>
    public void RePlay()
    {
        Single.Instance.soundManager.bgmAS.volume = Single.Instance.soundManager.bgmMaxVolum;
        Single.Instance.gameManager.GlobalBottomUIOnOff(true);
        Single.Instance.gameManager.QuickSlotUIOnOff(true);
        Single.Instance.gameManager.CurrencyUIOnOff(true);
        Single.Instance.gameManager.ObjSelectDelayTrueCall();
        blackBack.gameObject.SetActive(false);
        playBtnObj.SetActive(false);
        Time.timeScale = 1;
    }
}
