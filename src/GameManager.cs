using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The persistent core of the game: the player's saved state, scene changes, the global HUD and
/// messages, the prefabs the scenes build their units from, mercenary data and the furnace work
/// that goes on while its panel is closed. Every script reaches it as Single.Instance.gameManager.
/// </summary>
public class GameManager : MonoBehaviour
{
    // ---------------------------------------------------------------- saved player state

    /// Language index into every TextData table (134 reads; written by src/UI_GameOption.cs:206).
    public int nowLanguageType;
    /// Seconds until "load from server" is allowed again (src/UI_GameOption.cs:73, 109, 436).
    public int dataLoadCount;
    /// Experience inside the current level; the bar is pcExp / needLevel[level] (src/UI_Currenty.cs:69).
    public ulong pcExp;

    /// True from character creation to the end of the orc raid (src/Event_OrcRaid.cs:391, 415).
    public bool isNowTutorial;
    public int tutorialStepNum;
    /// Story flags: [1] closes door 3 (src/PCAction.cs:884), [2]..[4] pick the defense guide
    /// (src/Defense_BattleUIManager.cs:352-362).
    public bool[] isStoryStep;

    /// PC skill levels, indexed by plain numbers and by SkillWindowIndex.
    public int[] pcSkillLevel;
    /// Titles, four each (src/PCAction.cs:126, 584-585, 801; src/TownManager.cs:101-107;
    /// src/UI_PCState.cs:184-187; src/UI_QuickSlot.cs:719, 724).
    public bool[] isHaveWorkerTop;
    public bool[] isHaveMerchantTop;
    public bool[] isHaveCommanderTop;

    // ---------------------------------------------------------------- mercenaries (12 slots)

    public bool[] isHaveSlave;
    /// Resting in a chair, condition regenerates (src/SlaveAction_Town.cs:102).
    public bool[] isSlaveBreakTime;
    /// "New" mark until seen (src/SlaveAction_Town.cs:137).
    public bool[] isSlaveNew;
    /// Runtime: condition has reached 0.8 once (src/SlaveAction_Town.cs:177-179).
    public bool[] isSlaveGoodCondition;
    /// Name index into textData.mercenaryName, -1 for an empty slot (src/PasserbySlaveAction.cs:156).
    public int[] slaveName;
    /// Per slot: [0] grade, [1] level, [2] class, [3] condition 0..500, [5..9] stats,
    /// [12] weapon, [13] ring, [14], [15] skill books, [16] bonus level.
    public int[][] slaveStateData;
    /// Per slot: the 27-int model layout MakeCharacter builds from (src/ArenaManager.cs:150).
    public int[][] slaveModelData;
    /// Runtime, per slot: GetSlaveBattleValue of slaveStateData; battle units keep the row and
    /// write their HP into it (src/UnitBattleAction.cs:137).
    public int[][] slaveBattleData;

    // ---------------------------------------------------------------- battles

    /// Best wave reached per defense stage (src/Defense_BattleManager.cs:1258-1261).
    public int[] bestWaveAtArea;
    /// 0 plunder, 1 defense, PlayerData.Enum.BattleStyle.ARENA the arena (src/ArenaManager.cs:69,
    /// src/Defense_BattleManager.cs:95, src/Plunder_BattleManager.cs:102).
    public int nowBattleType;
    /// Arena map number ("Map_Arena" + n, src/ArenaManager.cs:96).
    public int nowCallBattleArenaNum;
    /// Defense map number ("Defense" + n, src/Defense_BattleManager.cs:1071).
    public int nowDefenceMapNum;
    /// Defense stage level 0..299 (src/Defense_BattleManager.cs:69).
    public int nowDefenseBattlelevel;
    public bool isNowBattle;
    public bool isNowCamp;
    public bool isNowAutoBattle;
    public bool isNowDefenseRestart;
    public bool isBattleEnding;
    /// Mercenary hold positions kept across a defense restart (src/MercenaryAction.cs:674).
    public Vector3[] defenseMHoldPos = new Vector3[12];
    /// Arena table: row = arena; [3] enemy count, [4..9] the enemies' levels, [10..15] their classes
    /// (UnitBattleAction's: 0 sword and shield, 1 dagger, 2 two-handed sword, 3 two-handed axe,
    /// 4 crossbow, 5 mage; src/ArenaManager.cs:145-163).
    public int[][] battleInfo = {
        new int[] { 0, 0, 0, 4, 3, 3, 4, 4, 0, 0, 0, 2, 4, 5, 0, 0 },
    };

    // ---------------------------------------------------------------- furnace work while closed

    public bool[] isFurnaceFire;
    public bool[] isFurnaceMake;
    public int[] furnaceFireCount;
    public int[] furnaceTimberNum;
    public int[] furnaceAshesNum;
    public int[] furnaceMakeTypeID;
    public int[] furnaceMakeReservationNum;
    public int[] furnaceMakeCount;
    public int[] furnaceMakeItemNum;
    /// Fuel value of one timber (item 31): 600 burns for 30 s at 20 per second
    /// (src/FurnaceAction.cs:897).
    public int timberContinueCount = 600;

    // ---------------------------------------------------------------- scene and selection state

    public int nowSceneNum;
    /// World taps select objects only while true.
    public bool isNowObjSelect;
    public bool isNowInventoryOpen;
    public bool isNowItemSellOpen;
    public bool isNowStandOpen;
    public bool isNowCombineOpen;
    public bool isNowMercenaryManage;
    public bool isNowItemUPOpen;
    public bool isNowForgeOpen;
    public bool isNowWorldMapOpen;
    /// A ground tap moves the selected mercenary instead of the PC (src/Defense_BattleManager.cs:1610).
    public bool isNowMercenaryMoveSelect;

    /// The player character, kept through scene loads.
    public GameObject playerCharacter;
    public PCAction pcAction;
    /// Tool or weapon in the PC's hand, -1 none (src/UI_QuickSlot.cs:318, 451, 458).
    public int pcNowUsingWeaponID;
    /// PC model shown inside talk and shop panels (src/UI_PCState.cs:465-582); may be null.
    public GameObject talkerPC;

    // ---------------------------------------------------------------- persistent UI

    public InventoryAction inventoryAction;
    public UI_QuickSlot ui_quickSlot;
    public UI_PCState ui_PCState;
    public UI_Currenty ui_Currency;
    public UI_WorldMap worldMapAction;

    public UIWidget invenUIWidget;
    public Vector3 uiActiveLeftPos;
    public Vector3 invenUIIdlePos;
    public UIWidget globalBottomUIWidget;
    /// x offsets of the left and right HUD groups (src/UI_Currenty.cs:46-58).
    public float uiLeftAddValue;
    public float uiRightAddValue;

    public GameObject blackBack;
    public UIWidget blackBack_Widget;
    public UISprite blackBack_Sprite;
    public UIPanel loadingImg_Panel;
    public UIPanel sceneLoading_panel;
    public UISlider loadingbar;

    public GameObject buffInfoWidgetObj;
    public GameObject[] buffIconBackObj;
    public UILabel[] buffTimeLabel;
    public UIAtlas ui_atlas;

    // ---------------------------------------------------------------- prefabs and clips

    /// Human clips in a fixed order: 0 idle, 2 walk, 7 talk idle, 16 die, ...
    public AnimationClip[] npcAniClips;
    public AnimationClip[] orkAniClips;

    public GameObject talkFrameOrg;
    public GameObject pcTalkFrameOrg;
    public GameObject slaveInfoUIOrg;
    public GameObject monHPSlider;

    public GameObject[] bulletObj;
    public GameObject[] meleeHitEffObj;
    public GameObject meleeTrailRender_0;
    public GameObject[] pcSkillEff_O;
    public int[] pcSkillEffMakeNum;
    public GameObject[] skillEffOrigne;
    public GameObject skillHitEff_O;
    public GameObject dotHealEff_O;
    public GameObject curseStartEff_O;
    public GameObject rivivalEff_O;
    public GameObject thanderEff_O;
    public GameObject getCoinEff_O;
    public GameObject expArrowFireEff_O;
    public GameObject shockArrowFireEff_O;
    public GameObject burnningLightHitEff_O;
    public GameObject chainLightningHitEff_O;
    public GameObject lifeDrainEff_O;
    public GameObject curseConEff_O;
    public GameObject sturnEff_O;
    public GameObject mercenaryFearFace;
    public GameObject orcFearFace;
    public GameObject pcResourceHitObj;
    public GameObject[] treasureBox;
    public GameObject liveArrow_O;
    public GameObject iceArrow_O;
    public GameObject energyBall_O;
    public GameObject burnningLight_O;
    public GameObject chainLightning_O;
    /// [0..1] blood, [2..3] non-blood death decals.
    public Sprite[] bloods;
    public Sprite shodow;
    /// Plunder units by orc number (src/Plunder_BattleManager.cs:622).
    public GameObject[] Orcs;

    // ---------------------------------------------------------------- messages and HUD layout

    /// Short notice that hides itself (BrieflyMessageCall).
    public GameObject briefMessageObj;
    public UILabel briefTitleLabel;
    public UILabel briefTextLabel;
    /// Tutorial instruction panel that stays until SystemMessageOff.
    public GameObject systemMessageObj;
    public UILabel systemTitleLabel;
    public UILabel systemTextLabel;
    /// Story guide of the defense scene (GuideMessageOutput).
    public GameObject guideMessageObj;
    public UILabel guideMessageLabel;
    /// Bottom-bar button groups, one per scene kind (BottomBtuttonStateChange).
    public GameObject[] bottomBtnGroupObj;
    public Vector3 quickSlotOnPos;
    /// The scene's camera, taken by MainCameraRenew.
    public Camera mainCamera;

    private int haveGold;
    private int haveGem;
    private int haveFame;
    private int pcLevel;
    private bool isNowSceneChange;
    private IEnumerator briefMessageCoru;

    /// <summary>
    /// Registers before any Start and survives scene loads, as the scenes expect the PC and the
    /// HUD to be carried over. PlayerPrefManager has seeded the save before this runs.
    /// </summary>
    private void Awake()
    {
        Single.Instance.gameManager = this;
        DontDestroyOnLoad(gameObject);
        pcNowUsingWeaponID = -1;
        PlayerDataLoad();
        StartCoroutine(DataLoadCountDown());
    }

    // ---------------------------------------------------------------- B: saved player state

    /// <summary>Reads the player's saved state (at start, and again after a save was loaded).</summary>
    public void PlayerDataLoad()
    {
        haveGold = SPrefs.GetInt("HaveGold");
        haveGem = SPrefs.GetInt("HaveGem");
        haveFame = SPrefs.GetInt("HaveFame");
        pcLevel = Mathf.Max(1, SPrefs.GetInt("PCLevel"));
        ulong.TryParse(SPrefs.GetString("PCExp"), out pcExp);
        nowLanguageType = SPrefs.GetInt("LanguageType");
        dataLoadCount = SPrefs.GetInt("DataLoadCount");
        isNowTutorial = SPrefs.GetBool("IsNowTutorial");
        tutorialStepNum = SPrefs.GetInt("TutorialStepNum");
        isStoryStep = ToBools(SPrefs.GetString("IsStoryStep"), 5);
        pcSkillLevel = ToInts(SPrefs.GetString("PCSkillLevel"), 50);
        isHaveWorkerTop = ToBools(SPrefs.GetString("IsHaveWorkerTop"), 4);
        isHaveMerchantTop = ToBools(SPrefs.GetString("IsHaveMerchantTop"), 4);
        isHaveCommanderTop = ToBools(SPrefs.GetString("IsHaveCommanderTop"), 4);
        isHaveSlave = ToBools(SPrefs.GetString("IsHaveSlave"), 12);
        bestWaveAtArea = ToInts(SPrefs.GetString("BestWaveAtArea"), 300);
        SlaveDataLoad();
        FurnaceDataLoad();
    }

    private void PlayerDataSave()
    {
        SPrefs.SetInt("HaveGold", haveGold);
        SPrefs.SetInt("HaveGem", haveGem);
        SPrefs.SetInt("HaveFame", haveFame);
        SPrefs.SetInt("PCLevel", pcLevel);
        SPrefs.SetString("PCExp", pcExp.ToString());
        SPrefs.SetInt("DataLoadCount", dataLoadCount);
        SPrefs.SetBool("IsNowTutorial", isNowTutorial);
        SPrefs.SetInt("TutorialStepNum", tutorialStepNum);
    }

    private static int[] ToInts(string saved, int length)
    {
        int[] result = new int[length];
        string[] split = saved.Split(',');
        for (int i = 0; i < length && i < split.Length; i++)
        {
            int.TryParse(split[i], out result[i]);
        }
        return result;
    }

    private static bool[] ToBools(string saved, int length)
    {
        int[] ints = ToInts(saved, length);
        bool[] result = new bool[length];
        for (int i = 0; i < length; i++)
        {
            result[i] = ints[i] == 1;
        }
        return result;
    }

    /// <summary>The wait before the next load from the server, counted down once a second; it is
    /// saved with the player's state.</summary>
    IEnumerator DataLoadCountDown()
    {
        while (true)
        {
            yield return new WaitForSecondsRealtime(1f);
            if (dataLoadCount > 0)
            {
                dataLoadCount--;
            }
        }
    }

    // ---------------------------------------------------------------- B: money, level, tutorial

    public int GetHaveGold()
    {
        return haveGold;
    }

    public void HaveGoldChange(int change_value)
    {
        haveGold = Mathf.Max(0, haveGold + change_value);
        SPrefs.SetInt("HaveGold", haveGold);
        ui_Currency.CurrencyUIRenew();
    }

    public int GetHaveGem()
    {
        return haveGem;
    }

    public void HaveGemChange(int change_value)
    {
        haveGem = Mathf.Max(0, haveGem + change_value);
        SPrefs.SetInt("HaveGem", haveGem);
        ui_Currency.CurrencyUIRenew();
    }

    public int GetHaveFame()
    {
        return haveFame;
    }

    /// <summary>Fame spent in the fame shops (ResourceManager.FamePointTradeCall); saved at once.</summary>
    public void HaveFameChange(int change_value)
    {
        haveFame = Mathf.Max(0, haveFame + change_value);
        SPrefs.SetInt("HaveFame", haveFame);
    }

    public int GetPCLevel()
    {
        return pcLevel;
    }

    /// <summary>Adds experience, raised by the exp amulets, and levels up through GameData.needLevel.</summary>
    public void GetExp(ulong exp, bool flag)
    {
        pcExp += (ulong)(exp * (1f + ui_PCState.addExpRate));
        ulong[] needLevel = Single.Instance.gameData.needLevel;
        while (pcLevel < needLevel.Length - 1 && pcExp >= needLevel[pcLevel])
        {
            pcExp -= needLevel[pcLevel];
            pcLevel++;
        }
        SPrefs.SetInt("PCLevel", pcLevel);
        SPrefs.SetString("PCExp", pcExp.ToString());
        ui_Currency.LevelInfoRenew();
    }

    /// <summary>From the level detail of the HUD (src/UI_Currenty.cs:113): past level 19 the level
    /// is traded for fame, and the player starts again at level 1.</summary>
    public void ReincarnationCall()
    {
        if (pcLevel <= 19)
        {
            return;
        }
        haveFame += Single.Instance.gameData.GetNowAddFameValue();
        pcLevel = 1;
        pcExp = 0;
        inventoryAction.ReincarnationIni();
        inventoryAction.InventoryUIRenew();
        ui_quickSlot.Reincarnation();
        PlayerDataSave();
        CurrencyUIRenew(0, 0);
    }

    public void TutorialStepChange(int step_num)
    {
        tutorialStepNum = step_num;
        SPrefs.SetInt("TutorialStepNum", tutorialStepNum);
    }

    // ---------------------------------------------------------------- B: scenes and HUD

    /// <summary>
    /// Loads gameData.sceneName[scene_num]. A second call while a change runs is ignored. is_loading
    /// shows the loading screen, which the new scene's SceneSwapComplete hides.
    /// </summary>
    public void SceneChange(int scene_num, bool is_loading)
    {
        if (isNowSceneChange)
        {
            return;
        }
        isNowSceneChange = true;
        nowSceneNum = scene_num;
        Time.timeScale = 1f;
        isNowObjSelect = false;
        isNowCamp = scene_num == 3 || scene_num == 9;
        if (nowTalkEventNum >= 0)
        {
            // A talk left open (a skipped cut-scene) closes without what follows it.
            nowTalkEventNum = -1;
            nowTalkOnceType = -1;
            talkEventWidgetObj.SetActive(false);
            TalkerClear();
        }
        if (scene_num != 10)
        {
            isNowDefenseRestart = false;
        }
        if (scene_num != 0)
        {
            ui_Currency.gameObject.SetActive(true);
            globalBottomUIWidget.gameObject.SetActive(true);
        }
        PlayerDataSave();
        SPrefs.Save();
        if (is_loading)
        {
            loadingbar.value = 0f;
            loadingImg_Panel.gameObject.SetActive(true);
            sceneLoading_panel.gameObject.SetActive(true);
        }
        StartCoroutine(SceneChangeGo(Single.Instance.gameData.sceneName[scene_num]));
    }

    IEnumerator SceneChangeGo(string scene_name)
    {
        blackBack.SetActive(true);
        blackBack_Sprite.depth = 10000;
        blackBack_Widget.alpha = 0f;
        while (blackBack_Widget.alpha < 1f)
        {
            blackBack_Widget.alpha += 0.1f;
            yield return new WaitForSecondsRealtime(0.02f);
        }

        AsyncOperation async = SceneManager.LoadSceneAsync(scene_name, LoadSceneMode.Single);
        while (async != null && !async.isDone)
        {
            yield return null;
        }

        blackBack.SetActive(false);
        blackBack_Sprite.depth = 0;
        isNowSceneChange = false;
    }

    /// <summary>The new scene is set up: the loading screen goes and selection comes back, except
    /// in the orc raid, whose cut-scene keeps it off.</summary>
    public void SceneSwapComplete()
    {
        loadingImg_Panel.gameObject.SetActive(false);
        sceneLoading_panel.gameObject.SetActive(false);
        isNowSceneChange = false;
        CurrencyUIRenew(0, 0);
        if (nowSceneNum != 7)
        {
            ObjSelectDelayTrueCall();
        }
    }

    /// <summary>A world scene's manager sets up: its camera, the HUD with the bottom bar of its kind,
    /// and the player character (made once, else re-bound to the scene) standing at pc_pos.</summary>
    public void SceneEnter(Vector3 pc_pos, int bottom_state)
    {
        MainCameraRenew();
        GlobalBottomUIOnOff(true);
        QuickSlotUIOnOff(true);
        ui_Currency.ResetPosition(0);
        BottomBtuttonStateChange(bottom_state);

        if (playerCharacter == null)
        {
            PCCharacterMake();
        }
        else
        {
            pcAction.PC_SceneChangeRenew();
        }
        pcAction.AniChange(0, 0.2f);
        pcAction.transform.position = pc_pos;
        pcAction.nvAgent.destination = pc_pos;
        pcAction.nvAgent.Resume();
    }

    /// <summary>A scene's black overlay held for 0.1 s, then the scene is announced ready and the
    /// black fades (the managers run it from their own Start).</summary>
    public IEnumerator SceneFadeOut(UIWidget black_back, UISprite black_back_sprite)
    {
        black_back.gameObject.SetActive(true);
        black_back_sprite.depth = 10000;
        black_back.alpha = 1f;
        yield return new WaitForSeconds(0.1f);

        SceneSwapComplete();

        while (black_back.alpha > 0f)
        {
            black_back.alpha -= 0.05f;
            yield return new WaitForSeconds(0.05f);
        }
        black_back.alpha = 0f;
        black_back.gameObject.SetActive(false);
    }

    /// <summary>A notice (textValue title and body) that hides itself after two seconds.</summary>
    public void BrieflyMessageCall(int title_text_num, int text_num)
    {
        string[] texts = Single.Instance.textData.textValue[nowLanguageType];
        briefTitleLabel.text = texts[title_text_num];
        briefTextLabel.text = texts[text_num];
        briefMessageObj.SetActive(true);
        if (briefMessageCoru != null)
        {
            StopCoroutine(briefMessageCoru);
        }
        briefMessageCoru = BrieflyMessageOff();
        StartCoroutine(briefMessageCoru);
    }

    IEnumerator BrieflyMessageOff()
    {
        yield return new WaitForSeconds(2f);
        briefMessageObj.SetActive(false);
        briefMessageCoru = null;
    }

    public void SystemMessageOn(int title_text_num, int text_num)
    {
        string[] texts = Single.Instance.textData.textValue[nowLanguageType];
        systemTitleLabel.text = texts[title_text_num];
        systemTextLabel.text = texts[text_num];
        systemMessageObj.SetActive(true);
    }

    public void SystemMessageOff()
    {
        systemMessageObj.SetActive(false);
    }

    /// <summary>The story guide for a story step, from TextData.playTip.</summary>
    public void GuideMessageOutput(int story_step)
    {
        guideMessageLabel.text = Single.Instance.textData.playTip[nowLanguageType][story_step];
        guideMessageObj.SetActive(true);
    }

    /// <summary>Selection comes back 0.2 s later, so the tap that closed a panel selects nothing.</summary>
    public void ObjSelectDelayTrueCall()
    {
        StartCoroutine(ObjSelectDelayTrue());
    }

    IEnumerator ObjSelectDelayTrue()
    {
        yield return new WaitForSeconds(0.2f);
        isNowObjSelect = true;
    }

    public void GlobalBottomUIOnOff(bool is_on)
    {
        globalBottomUIWidget.gameObject.SetActive(is_on);
    }

    /// <summary>The quick slot is moved off screen rather than turned off, so its cool-downs go on.</summary>
    public void QuickSlotUIOnOff(bool is_on)
    {
        ui_quickSlot.transform.localPosition = is_on ? quickSlotOnPos : quickSlotOnPos + new Vector3(0f, -5000f, 0f);
    }

    public void CurrencyUIOnOff(bool is_on)
    {
        ui_Currency.gameObject.SetActive(is_on);
    }

    public void CurrencyUIRenew(int a, int b)
    {
        ui_Currency.CurrencyUIRenew();
        ui_Currency.LevelInfoRenew();
    }

    /// <summary>Shows the bottom-bar buttons of a scene kind (3 defense, 4 town, ...).</summary>
    public void BottomBtuttonStateChange(int state_num)
    {
        for (int i = 0; i < bottomBtnGroupObj.Length; i++)
        {
            bottomBtnGroupObj[i].SetActive(i == state_num);
        }
    }

    public void UIAlphaOnCall(UIWidget widget)
    {
        StartCoroutine(UIAlphaChange(widget, 1f));
    }

    public void UIAlphaOffCall(UIWidget widget)
    {
        StartCoroutine(UIAlphaChange(widget, 0f));
    }

    /// <summary>Fades the widget's alpha to the target over about a second.</summary>
    IEnumerator UIAlphaChange(UIWidget widget, float target)
    {
        float step = target > widget.alpha ? 0.05f : -0.05f;
        while (Mathf.Abs(target - widget.alpha) > 0.001f)
        {
            widget.alpha = Mathf.Abs(target - widget.alpha) <= 0.05f ? target : widget.alpha + step;
            yield return new WaitForSecondsRealtime(0.05f);
        }
    }

    /// <summary>True while no modal panel is open.</summary>
    public bool IsNowNonUI()
    {
        return !(isNowInventoryOpen || isNowItemSellOpen || isNowStandOpen || isNowWorldMapOpen
            || isNowMercenaryManage || isNowForgeOpen || isNowCombineOpen || isNowItemUPOpen);
    }

    public void GCCollect()
    {
        System.GC.Collect();
    }

    // ---------------------------------------------------------------- C: options, gem shop

    /// <summary>The options panel has moved away: the HUD comes back and, a moment later, selection.</summary>
    public void GameOptionClose()
    {
        HudRestore();
    }

    /// <summary>The gem shop has moved away: the HUD comes back and, a moment later, selection.</summary>
    public void InAppClose()
    {
        HudRestore();
    }

    /// <summary>Bottom bar, quick slot and currency back in place, outside character creation, which has no HUD.</summary>
    private void HudRestore()
    {
        if (nowSceneNum != 0)
        {
            GlobalBottomUIOnOff(true);
            QuickSlotUIOnOff(true);
            ui_Currency.ResetPosition(0);
        }
        ObjSelectDelayTrueCall();
    }

    // ---------------------------------------------------------------- D: characters, camera, world tap

    /// <summary>
    /// Builds a character from the 27-int model layout: a root carrying UnitBaseInfo with its
    /// dummies, fire point, shadow and trail, and a "Model" child holding the parts (body, hair,
    /// head, ...), each a prefab named by GameData's address names. make_type 0 unit, 1 PC,
    /// 2 passer-by. Animation, NavMeshAgent and the action script are the caller's.
    /// </summary>
    public GameObject MakeCharacter(int[] model_data, int make_type)
    {
        GameObject character = new GameObject(new string[] { "Unit", "PlayerCharacter", "Passerby" }[make_type]);
        UnitBaseInfo unitBase = character.AddComponent<UnitBaseInfo>();
        new GameObject("Model").transform.parent = character.transform;
        unitBase.dummy_Head = CharacterPart("dummy_Head", character.transform, new Vector3(0f, 1.6f, 0f));
        unitBase.dummy_LeftHand = CharacterPart("dummy_LeftHand", character.transform, new Vector3(-0.4f, 1f, 0f));
        unitBase.dummy_RightHand = CharacterPart("dummy_RightHand", character.transform, new Vector3(0.4f, 1f, 0f));
        unitBase.myFirePos = CharacterPart("FirePos", character.transform, new Vector3(0f, 1f, 0.5f));
        unitBase.myShadow = CharacterPart("Shadow", character.transform, Vector3.zero).gameObject;
        unitBase.myShadow.AddComponent<SpriteRenderer>().sprite = shodow;
        unitBase.myTwoHandTrailRender = CharacterPart("TwoHandTrail", unitBase.dummy_RightHand, Vector3.zero).gameObject.AddComponent<TrailRenderer>();
        unitBase.myTwoHandTrailRender.enabled = false;
        CharacterDress(character, model_data);
        return character;
    }

    private static Transform CharacterPart(string name, Transform parent, Vector3 local_pos)
    {
        Transform part = new GameObject(name).transform;
        part.parent = parent;
        part.localPosition = local_pos;
        return part;
    }

    /// <summary>Puts the parts of the model layout on a character, replacing the ones it wore.</summary>
    private void CharacterDress(GameObject character, int[] model_data)
    {
        GameData gameData = Single.Instance.gameData;
        UnitBaseInfo unitBase = character.GetComponent<UnitBaseInfo>();
        Transform model = character.transform.Find("Model");
        GameObject old_model = model.gameObject;
        model = new GameObject("Model").transform;
        model.parent = character.transform;
        model.localPosition = Vector3.zero;
        old_model.name = "Model_Old";
        Destroy(old_model);

        bool is_male = model_data[0] == 1;
        string[] body_name = is_male ? gameData.humanMaleBodyName : gameData.humanFemaleBodyName;
        ModelPartMake("Body/" + body_name[model_data[1]] + "_" + model_data[2] + "_" + model_data[3], model);
        // The parts worn on the dummies go with the old model too.
        Transform head = DressHolder(unitBase.dummy_Head);
        Transform left_hand = DressHolder(unitBase.dummy_LeftHand);
        Transform right_hand = DressHolder(unitBase.dummy_RightHand);
        string hair_name = model_data[4] == 1 ? gameData.humanMaleHairName : gameData.humanFemaleHairName;
        ModelPartMake("Head_HumanHair/" + hair_name + " " + model_data[5] + "_" + model_data[6], head);
        ModelPartMake("Face/" + gameData.faceAdressName[model_data[7]], head);
        ModelTriple(gameData.weaponAdressName, model_data, 8, right_hand);
        ModelTriple(gameData.headAdressName, model_data, 11, head);
        ModelTriple(gameData.earHornAdressName, model_data, 14, head);
        if (is_male)
        {
            ModelTriple(gameData.jawBeardAdressName, model_data, 18, head);
        }
        ModelTriple(gameData.shieldAdressName, model_data, 21, left_hand);
        ModelTriple(gameData.backAdressName, model_data, 24, model);

        // The face expressions of the face type (TalkerAction.FaceCall shows one at a time).
        unitBase.myFaceMaxNum = gameData.faceMaxNum[model_data[7]];
        unitBase.myFace = new GameObject[unitBase.myFaceMaxNum];
        for (int i = 0; i < unitBase.myFaceMaxNum; i++)
        {
            unitBase.myFace[i] = CharacterPart(gameData.faceAdressName[model_data[7]] + "_" + i, head, Vector3.zero).gameObject;
            unitBase.myFace[i].SetActive(i == 0);
        }
    }

    /// <summary>A new holder for the parts worn on a dummy, in place of the last dressing's one.</summary>
    private static Transform DressHolder(Transform dummy)
    {
        Transform old_parts = dummy.Find("Parts");
        if (old_parts != null)
        {
            old_parts.gameObject.name = "Parts_Old";
            Destroy(old_parts.gameObject);
        }
        return CharacterPart("Parts", dummy, Vector3.zero);
    }

    /// <summary>A part given as (type, material, colour) at model_data[index]; type -1 is none.</summary>
    private static void ModelTriple(string[] adress_name, int[] model_data, int index, Transform parent)
    {
        if (model_data[index] < 0)
        {
            return;
        }
        ModelPartMake(adress_name[model_data[index]] + "_" + model_data[index + 1] + "_" + model_data[index + 2], parent);
    }

    private static void ModelPartMake(string adress, Transform parent)
    {
        GameObject part = Instantiate(Resources.Load("ChaModeling/" + adress, typeof(GameObject)) as GameObject, parent);
        part.transform.localPosition = Vector3.zero;
    }

    /// <summary>The player's model layout with the worn equipment put in: head (slot 0), clothes
    /// (slot 1), shield (slot 3) and the tool or weapon in hand.</summary>
    private int[] PCModelData()
    {
        GameData gameData = Single.Instance.gameData;
        int[] model_data = ToInts(SPrefs.GetString("PlayerCharacterModeling"), 27);
        int[] equip = ToInts(SPrefs.GetString("ChaEquipItemID"), 8);
        ItemModelPut(model_data, 11, gameData.headItemModelData, equip[0]);
        ItemModelPut(model_data, 1, gameData.clothesItemModelData, equip[1]);
        ItemModelPut(model_data, 21, gameData.shieldItemModelData, equip[3]);
        ItemModelPut(model_data, 8, gameData.weaponItemModelData, pcNowUsingWeaponID);
        return model_data;
    }

    private static void ItemModelPut(int[] model_data, int index, int[][] item_model_data, int item_id)
    {
        item_id = Single.Instance.gameData.GetItemDataRow(item_id);
        if (item_id <= 0 || item_id >= item_model_data.Length || item_model_data[item_id] == null)
        {
            return;
        }
        System.Array.Copy(item_model_data[item_id], 0, model_data, index, 3);
    }

    /// <summary>Makes the player character with its PCAction; it is kept through scene loads.</summary>
    public void PCCharacterMake()
    {
        playerCharacter = MakeCharacter(PCModelData(), 1);
        pcAction = playerCharacter.AddComponent<PCAction>();
        pcAction.myName = SPrefs.GetString("ChaName");
        pcAction.myGender = SPrefs.GetInt("PlayerCharacterGender");
        pcAction.MeSetup();
        DontDestroyOnLoad(playerCharacter);
    }

    /// <summary>Re-dresses the same player character after its gear or tool changed.</summary>
    public void PCModelingRenew()
    {
        CharacterDress(playerCharacter, PCModelData());
    }

    /// <summary>Takes the new scene's camera (tagged MainCamera) for world taps and billboards.</summary>
    public void MainCameraRenew()
    {
        GameObject camera_obj = GameObject.FindGameObjectWithTag("MainCamera");
        mainCamera = camera_obj == null ? null : camera_obj.GetComponent<Camera>();
    }

    /// <summary>
    /// The world tap: while objects may be selected, a released touch moves the player to what it
    /// hit (a station or door, a resource, a treasure box) or to the ground, and a tapped
    /// townsperson, pub mercenary or pub master talks; a mercenary in the camp is picked for its management; in defense a
    /// mercenary is picked (or let go) and a ground tap then moves it instead. Nothing in
    /// the world is tapped while the world map is open.
    /// </summary>
    void Update()
    {
        // The back key: in a defense battle it asks to give up and go home, elsewhere to quit.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Single.Instance.backEndManager.ui_Question.Q_Call(Single.Instance.defense_BattleManager != null ? 0 : 7, string.Empty);
        }
        if (!isNowObjSelect || isNowWorldMapOpen || mainCamera == null || pcAction == null || !Input.GetMouseButtonUp(0))
        {
            return;
        }
        RaycastHit hit;
        if (!Physics.Raycast(mainCamera.ScreenPointToRay(Input.mousePosition), out hit, float.MaxValue))
        {
            return;
        }
        GameObject target = hit.collider.gameObject;
        ObjBaseInfo obj_base = Owned<ObjBaseInfo>(target);
        ResourAction resource = Owned<ResourAction>(target);
        TreasureBoxAction box = Owned<TreasureBoxAction>(target);
        PasserbyAction passerby = Owned<PasserbyAction>(target);
        StandingNPC standing_npc = Owned<StandingNPC>(target);
        NormalNPCAction normal_npc = Owned<NormalNPCAction>(target);
        SlaveAction_Town camp_slave = Owned<SlaveAction_Town>(target);
        PasserbySlaveAction pub_mercenary = Owned<PasserbySlaveAction>(target);
        MoveAndTalkUnit move_talk_unit = Owned<MoveAndTalkUnit>(target);
        MercenaryAction defense_mercenary = Owned<MercenaryAction>(target);
        bool is_land = target.tag.StartsWith("Land", System.StringComparison.Ordinal);
        if (is_land && isNowMercenaryMoveSelect)
        {
            Single.Instance.defense_BattleManager.MercenaryMoveToLand(hit.point);
        }
        else if (obj_base != null)
        {
            pcAction.MoveToObj((int)obj_base.myObjType, obj_base.myObjNum, target.transform.position);
        }
        else if (resource != null)
        {
            pcAction.MoveToResourceObj(resource);
        }
        else if (box != null)
        {
            pcAction.MoveToTreasureBox(box);
        }
        else if (defense_mercenary != null && Single.Instance.defense_BattleManager != null)
        {
            Single.Instance.defense_BattleManager.MerncenarySelect(defense_mercenary.myMecenaryNum);
        }
        else if (passerby != null)
        {
            passerby.MeaninglessCall();
        }
        else if (standing_npc != null)
        {
            standing_npc.MeaninglessCall();
        }
        else if (normal_npc != null)
        {
            normal_npc.MeaninglessCall();
        }
        else if (camp_slave != null && Single.Instance.pcCampManager != null)
        {
            Single.Instance.pcCampManager.MercenarySelect(camp_slave.mySlaveNum);
        }
        else if (pub_mercenary != null)
        {
            pub_mercenary.MeaninglessCall();
        }
        else if (move_talk_unit != null)
        {
            move_talk_unit.MeaninglessCall();
        }
        else if (is_land)
        {
            pcAction.MoveToLand(hit.point);
        }
    }

    /// <summary>The component the tapped object carries, if it carries one.</summary>
    private static T Owned<T>(GameObject target) where T : Component
    {
        Component[] found = target.GetComponents(typeof(T));
        return found.Length > 0 ? (T)found[0] : null;
    }

    // ---------------------------------------------------------------- E: inventory

    /// <summary>
    /// The inventory button of the bottom bar: the inventory comes in beside the equipment panel,
    /// the quick slot moves up to take items from it, and world taps stop.
    /// </summary>
    public void InventoryCall()
    {
        isNowObjSelect = false;
        Single.Instance.soundManager.ChaSoundCall(11, false);
        isNowInventoryOpen = true;
        GlobalBottomUIOnOff(false);
        invenUIWidget.transform.localPosition = uiActiveLeftPos;
        inventoryAction.SelectIni();
        inventoryAction.InventoryUIRenew();
        ui_quickSlot.InvenOpen();
        ui_PCState.PCStateIni();
    }

    /// <summary>The inventory's close button: the panels go, the bar comes back and, a moment later, selection.</summary>
    public void InventoryClose()
    {
        invenUIWidget.transform.localPosition = invenUIIdlePos;
        inventoryAction.DellCancle();
        inventoryAction.SelectIni();
        ui_PCState.ItemCompareClose();
        isNowInventoryOpen = false;
        inventoryAction.InventoryUIRenew();
        ui_quickSlot.InvenClose();
        GlobalBottomUIOnOff(true);
        ObjSelectDelayTrueCall();
    }

    // ---------------------------------------------------------------- F: furnace

    /// The running fire and making of each furnace while its panel is closed.
    private IEnumerator[] furnaceFireCoru = new IEnumerator[10];
    private IEnumerator[] furnaceMakeCoru = new IEnumerator[10];

    /// <summary>Reads the ten furnaces' work kept while their panels were closed, and sets going
    /// again the fire and the making that were running when the game was left.</summary>
    private void FurnaceDataLoad()
    {
        isFurnaceFire = ToBools(SPrefs.GetString("FurnaceFire"), 10);
        isFurnaceMake = ToBools(SPrefs.GetString("FurnaceMake"), 10);
        furnaceFireCount = ToInts(SPrefs.GetString("FurnaceFireCount"), 10);
        furnaceTimberNum = ToInts(SPrefs.GetString("FurnaceTimberNum"), 10);
        furnaceAshesNum = ToInts(SPrefs.GetString("FurnaceAshesNum"), 10);
        furnaceMakeTypeID = ToInts(SPrefs.GetString("FurnaceMakeTypeID"), 10);
        furnaceMakeReservationNum = ToInts(SPrefs.GetString("FurnaceMakeReservationNum"), 10);
        furnaceMakeCount = ToInts(SPrefs.GetString("FurnaceMakeCount"), 10);
        furnaceMakeItemNum = ToInts(SPrefs.GetString("FurnaceMakeItemNum"), 10);
        for (int i = 0; i < 10; i++)
        {
            FurnaceCoruStop(furnaceFireCoru, i);
            FurnaceCoruStop(furnaceMakeCoru, i);
            if (isFurnaceFire[i])
            {
                furnaceFireCoru[i] = FurnaceFireProcessing(i);
                StartCoroutine(furnaceFireCoru[i]);
            }
            if (isFurnaceMake[i])
            {
                furnaceMakeCoru[i] = FurnaceMakeProcessing(i);
                StartCoroutine(furnaceMakeCoru[i]);
            }
        }
    }

    /// <summary>The furnace panel closed while the fire burned: the fire goes on here with the
    /// timber it held (FurnaceAction takes it out of its slots) and the fuel left in the burning one.</summary>
    public void FurnaceFireOn(int furnace_num, int remain_timber, int fire_count)
    {
        isFurnaceFire[furnace_num] = true;
        furnaceTimberNum[furnace_num] = remain_timber;
        furnaceFireCount[furnace_num] = fire_count;
        FurnaceCoruStop(furnaceFireCoru, furnace_num);
        furnaceFireCoru[furnace_num] = FurnaceFireProcessing(furnace_num);
        StartCoroutine(furnaceFireCoru[furnace_num]);
        FurnaceBoolsSave("FurnaceFire", isFurnaceFire);
        FurnaceTimberNum_Save();
        FurnaceIntsSave("FurnaceFireCount", furnaceFireCount);
    }

    /// <summary>The panel opened again and takes the fire back; the fuel count stays for it to read.</summary>
    public void FurnaceFireOff(int furnace_num)
    {
        FurnaceCoruStop(furnaceFireCoru, furnace_num);
        isFurnaceFire[furnace_num] = false;
        FurnaceBoolsSave("FurnaceFire", isFurnaceFire);
        FurnaceIntsSave("FurnaceFireCount", furnaceFireCount);
    }

    /// <summary>The panel closed while smelting: the queue of the recipe goes on here, the items
    /// made are counted until the panel opens again and puts them in.</summary>
    public void FurnaceMakeOn(int furnace_num, int make_type, int reservation_num, int making_count)
    {
        isFurnaceMake[furnace_num] = true;
        furnaceMakeTypeID[furnace_num] = make_type;
        furnaceMakeReservationNum[furnace_num] = reservation_num;
        furnaceMakeCount[furnace_num] = making_count;
        FurnaceCoruStop(furnaceMakeCoru, furnace_num);
        furnaceMakeCoru[furnace_num] = FurnaceMakeProcessing(furnace_num);
        StartCoroutine(furnaceMakeCoru[furnace_num]);
        FurnaceBoolsSave("FurnaceMake", isFurnaceMake);
        FurnaceIntsSave("FurnaceMakeTypeID", furnaceMakeTypeID);
        FurnaceMakeReservationNum_Save();
        FurnaceMakeCount_Save();
    }

    /// <summary>The panel opened again and takes the queue back; recipe, queue and progress stay for
    /// it to read.</summary>
    public void FurnaceMakeOff(int furnace_num)
    {
        FurnaceCoruStop(furnaceMakeCoru, furnace_num);
        isFurnaceMake[furnace_num] = false;
        FurnaceBoolsSave("FurnaceMake", isFurnaceMake);
    }

    public void FurnaceMakeReservationNum_Save()
    {
        FurnaceIntsSave("FurnaceMakeReservationNum", furnaceMakeReservationNum);
    }

    public void FurnaceMakeCount_Save()
    {
        FurnaceIntsSave("FurnaceMakeCount", furnaceMakeCount);
    }

    public void FurnaceTimberNum_Save()
    {
        FurnaceIntsSave("FurnaceTimberNum", furnaceTimberNum);
    }

    public void FurnaceAshesNum_Save()
    {
        FurnaceIntsSave("FurnaceAshesNum", furnaceAshesNum);
    }

    public void FurnaceMakeItemNum_Save()
    {
        FurnaceIntsSave("FurnaceMakeItemNum", furnaceMakeItemNum);
    }

    /// <summary>
    /// As FurnaceAction.FireProcessing: the fuel count drops by 20 a second; when it is spent one
    /// ash comes out and the next timber burns, and without timber the fire goes out and the making
    /// stops with it (the items made so far stay counted).
    /// </summary>
    IEnumerator FurnaceFireProcessing(int furnace_num)
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            furnaceFireCount[furnace_num] -= 20;
            if (furnaceFireCount[furnace_num] <= 0)
            {
                furnaceAshesNum[furnace_num]++;
                FurnaceAshesNum_Save();
                if (furnaceTimberNum[furnace_num] > 0)
                {
                    furnaceTimberNum[furnace_num]--;
                    furnaceFireCount[furnace_num] = timberContinueCount;
                    FurnaceTimberNum_Save();
                }
                else
                {
                    furnaceFireCoru[furnace_num] = null;
                    isFurnaceFire[furnace_num] = false;
                    FurnaceBoolsSave("FurnaceFire", isFurnaceFire);
                    FurnaceMakeOff(furnace_num);
                    furnaceMakeReservationNum[furnace_num] = 0;
                    furnaceMakeCount[furnace_num] = 0;
                    FurnaceMakeReservationNum_Save();
                    FurnaceMakeCount_Save();
                    yield break;
                }
            }
            FurnaceIntsSave("FurnaceFireCount", furnaceFireCount);
        }
    }

    /// <summary>
    /// As FurnaceAction.MakingProcessing: a tick every 0.05 s; after the recipe's ticks
    /// (itemMakeData column 7; the furnace's recipe numbers are the rows 0-3 themselves) one item
    /// is made and the queue shrinks, until it is empty.
    /// </summary>
    IEnumerator FurnaceMakeProcessing(int furnace_num)
    {
        int need_count = Single.Instance.gameData.itemMakeData[furnaceMakeTypeID[furnace_num]][7];
        while (furnaceMakeReservationNum[furnace_num] > 0)
        {
            yield return new WaitForSeconds(0.05f);
            furnaceMakeCount[furnace_num]++;
            if (furnaceMakeCount[furnace_num] >= need_count)
            {
                furnaceMakeReservationNum[furnace_num]--;
                furnaceMakeCount[furnace_num] = 0;
                furnaceMakeItemNum[furnace_num]++;
                FurnaceMakeReservationNum_Save();
                FurnaceMakeItemNum_Save();
            }
            FurnaceMakeCount_Save();
        }
        furnaceMakeCoru[furnace_num] = null;
        isFurnaceMake[furnace_num] = false;
        FurnaceBoolsSave("FurnaceMake", isFurnaceMake);
    }

    private void FurnaceCoruStop(IEnumerator[] coru, int furnace_num)
    {
        if (coru[furnace_num] != null)
        {
            StopCoroutine(coru[furnace_num]);
            coru[furnace_num] = null;
        }
    }

    private static void FurnaceIntsSave(string key, int[] values)
    {
        SPrefs.SetString(key, string.Join(",", values));
    }

    private static void FurnaceBoolsSave(string key, bool[] values)
    {
        SPrefs.SetString(key, string.Join(",", System.Array.ConvertAll(values, v => v ? "1" : "0")));
    }

    // ---------------------------------------------------------------- H: talk

    /// Talk panel: the speaker's name and line; the two talkers stand in it, the player on the left.
    public GameObject talkEventWidgetObj;
    public UILabel talkNameLabel;
    public UILabel talkTextLabel;
    private GameObject talkerNPC;
    private TalkerAction talkerPCAction;
    private TalkerAction talkerNPCAction;
    private string talkerNPCName;
    private int nowTalkEventNum = -1;
    private int nowTalkOnceType = -1;
    private int nowTalkLineNum;

    /// <summary>
    /// Starts talk event event_num. Its lines are the rows GameData.talkEventInfo[event_num * 100 + n],
    /// n = 0, 1, ... up to the first empty row: {speaker (0 the player, 1 the other talker), gesture
    /// (TalkerAction.AniCall), face (TalkerAction.FaceCall), NPC number}, the text in
    /// talkEventText[language][same row]. The other talker is NPCModelData / npcName of the first
    /// line's NPC number. TalkNext moves on; after the last line what follows the event runs.
    /// </summary>
    public void TalkEvent(int event_num)
    {
        int[] first_line = Single.Instance.gameData.talkEventInfo[event_num * 100];
        int npc_num = first_line == null ? 0 : first_line[3];
        TalkStart(event_num, -1, Single.Instance.gameData.NPCModelData[npc_num], Single.Instance.textData.npcName[nowLanguageType][npc_num]);
    }

    /// <summary>
    /// A one-off talk with the unit the player reached: 0/1 the town's informants
    /// (TownManager.HoldObjCall), 2 a helper, 3 a pub mercenary (PCAction objects 200/201). It says
    /// the lines of talk event talkEvent_OnceInfo[talk_type][0], the other talker built from the
    /// unit's model and named as given.
    /// </summary>
    public void TalkEvent_OnceStart(int talk_type, int[] model_data, string talker_name)
    {
        TalkStart(Single.Instance.gameData.talkEvent_OnceInfo[talk_type][0], talk_type, model_data, talker_name);
    }

    /// <summary>The talk panel's button: the next line, or the end of the talk.</summary>
    public void TalkNext()
    {
        if (nowTalkEventNum < 0)
        {
            return;
        }
        nowTalkLineNum++;
        TalkLineOutput();
    }

    private void TalkStart(int event_num, int once_type, int[] npc_model_data, string npc_name)
    {
        TalkerClear();
        nowTalkEventNum = event_num;
        nowTalkOnceType = once_type;
        nowTalkLineNum = 0;
        isNowObjSelect = false;

        talkEventWidgetObj.SetActive(true);
        talkerPC = MakeCharacter(PCModelData(), 1);
        talkerPC.transform.parent = talkEventWidgetObj.transform;
        talkerPC.transform.localPosition = new Vector3(-294.38f, 1.42f, -2.53f);
        talkerPC.transform.localRotation = Quaternion.Euler(0f, -30f, 0f);
        talkerPCAction = talkerPC.AddComponent<TalkerAction>();
        talkerPCAction.MeSetup();

        talkerNPC = MakeCharacter(npc_model_data, 0);
        talkerNPC.transform.parent = talkEventWidgetObj.transform;
        talkerNPC.transform.localPosition = new Vector3(294.38f, 1.42f, -2.53f);
        talkerNPC.transform.localRotation = Quaternion.Euler(0f, 30f, 0f);
        talkerNPCAction = talkerNPC.AddComponent<TalkerAction>();
        talkerNPCAction.MeSetup();
        talkerNPCName = npc_name;

        TalkLineOutput();
    }

    private void TalkLineOutput()
    {
        int row = nowTalkEventNum * 100 + nowTalkLineNum;
        int[] line = Single.Instance.gameData.talkEventInfo[row];
        if (line == null)
        {
            TalkEventEnd();
            return;
        }
        TalkerAction speaker = line[0] == 0 ? talkerPCAction : talkerNPCAction;
        talkNameLabel.text = line[0] == 0 ? SPrefs.GetString("ChaName") : talkerNPCName;
        talkTextLabel.text = Single.Instance.gameData.talkEventText[nowLanguageType][row];
        speaker.AniCall(line[1]);
        speaker.FaceCall(line[2]);
        Single.Instance.soundManager.MessagePopupSoundOn();
    }

    private void TalkerClear()
    {
        if (talkerPC != null)
        {
            Destroy(talkerPC);
        }
        if (talkerNPC != null)
        {
            Destroy(talkerNPC);
        }
        talkerPC = null;
        talkerNPC = null;
    }

    /// <summary>The talk is over: what follows each event of the story, or the one-off talk's end.</summary>
    private void TalkEventEnd()
    {
        int event_num = nowTalkEventNum;
        int once_type = nowTalkOnceType;
        nowTalkEventNum = -1;
        nowTalkOnceType = -1;
        talkEventWidgetObj.SetActive(false);
        TalkerClear();

        if (once_type >= 0)
        {
            TalkEvent_OnceEnd(once_type);
            return;
        }
        switch (event_num)
        {
            case 10: // the mentor's greeting: out to the yard to gather
                TutorialStepChange(4);
                SceneChange(6, true);
                break;
            case 15: // gathered the bark and stone dust: on to the anvil at home
                TutorialStepChange(6);
                ObjSelectDelayTrueCall();
                break;
            case 20: // small heal potions made: the mentor's door opens to the town
                Single.Instance.homeManager.faberHome.DoorOn();
                ObjSelectDelayTrueCall();
                break;
            case 22: // in town: heal the wounded with the potion of the quick slot
                TutorialStepChange(10);
                SystemMessageOn(22, 88);
                ui_quickSlot.TutoFingerCall_1();
                ObjSelectDelayTrueCall();
                break;
            case 25: // both healed: the orcs raid
                SystemMessageOff();
                SceneChange(7, true);
                break;
            case 27: // the raid: the player runs
                Single.Instance.event_OrcRaid.PCRun();
                break;
            default:
                ObjSelectDelayTrueCall();
                break;
        }
    }

    private void TalkEvent_OnceEnd(int talk_type)
    {
        switch (talk_type)
        {
            case 0: // a town informant with a helper: the helper's hire offer opens
                SlaveBuyOpen(Single.Instance.townManager.passerbyHumanAction[Single.Instance.townManager.nowOnceTalkNum].mySlaveAction);
                break;
            case 1: // a town informant: the talk is over and it walks on
                Single.Instance.townManager.OnceTalkCancle();
                ObjSelectDelayTrueCall();
                break;
            case 3: // a pub mercenary: its hire offer opens (UI_SlaveBuy; the hire is GameManager.SlaveBuyConfirm)
                foreach (PasserbySlaveAction pub in FindObjectsOfType<PasserbySlaveAction>())
                {
                    if (pub.myType == 1 && pub.myNum == Single.Instance.resourceManager.nowTalkPubMNum)
                    {
                        SlaveBuyOpen(pub);
                    }
                }
                break;
            default:
                ObjSelectDelayTrueCall();
                break;
        }
    }

    // ---------------------------------------------------------------- J: mercenaries

    /// <summary>
    /// Reads the roster: per slot the state row (slaveStateData, 17 ints), the model (27 ints), the
    /// name, the rest and "new" flags; then the battle values of every slot.
    /// </summary>
    private void SlaveDataLoad()
    {
        isSlaveBreakTime = ToBools(SPrefs.GetString("IsSlaveBreakTime"), 12);
        isSlaveNew = ToBools(SPrefs.GetString("IsSlaveNew"), 12);
        isSlaveGoodCondition = new bool[12];
        slaveName = ToInts(SPrefs.GetString("SlaveName"), 12);
        slaveStateData = new int[12][];
        slaveModelData = new int[12][];
        for (int i = 0; i < 12; i++)
        {
            slaveStateData[i] = ToInts(SPrefs.GetString("SlaveStateData" + i), 17);
            slaveModelData[i] = ToInts(SPrefs.GetString("SlaveModelData" + i), 27);
        }
        MercenaryBattleDataAllRenew();
    }

    /// <summary>Saves one slot's state row, model and name and the roster's flags.</summary>
    public void SlaveDataSave(int slave_num)
    {
        SlaveStateDataSave(slave_num, slaveStateData[slave_num]);
        SPrefs.SetString("SlaveModelData" + slave_num, string.Join(",", slaveModelData[slave_num]));
        SPrefs.SetString("SlaveName", string.Join(",", slaveName));
        SPrefs.SetString("IsHaveSlave", BoolsSaved(isHaveSlave));
        SPrefs.SetString("IsSlaveBreakTime", BoolsSaved(isSlaveBreakTime));
        SPrefs.SetString("IsSlaveNew", BoolsSaved(isSlaveNew));
    }

    private static string BoolsSaved(bool[] values)
    {
        return string.Join(",", System.Array.ConvertAll(values, v => v ? "1" : "0"));
    }

    /// <summary>
    /// The battle values of a mercenary's state row: [0] attack, [1] defence, [2..6] str, dex, hea,
    /// int, wis, [7] max HP, [8] HP (max HP times the condition), [9] attack speed %, [10] critical %,
    /// [11] heal power. The level (row [1] plus the bonus level [16]) gives the stats
    /// stateAddPerLevel more each and the base mercenaryLevelBalance; the grade raises attack and
    /// defence by gradeAddValue[grade][0] % and HP by [1] %; weapon [12] and ring [13] add their
    /// options (GetStateAtItem: 1 defence, 2 attack, 3..7 the stats); the commander titles 1 and 3
    /// and skill 23 give +10 % stats each, skill 21 +10 % attack, 22 +10 % HP, 20 +5 % attack speed
    /// a level (as UI_PCState shows them).
    /// </summary>
    public int[] GetSlaveBattleValue(int[] slave_state_data)
    {
        GameData gameData = Single.Instance.gameData;
        int level = slave_state_data[1] + slave_state_data[16];
        if (level >= gameData.mercenaryLevelBalance.Length)
        {
            level = gameData.mercenaryLevelBalance.Length - 1;
        }
        int[] grade_add = gameData.gradeAddValue[slave_state_data[0]];
        // The bonuses in tenths: +1 a level of skill 23 and each commander title 1 and 3.
        int state_rate = 10 + pcSkillLevel[23];
        if (isHaveCommanderTop[1])
        {
            state_rate += 1;
        }
        if (isHaveCommanderTop[3])
        {
            state_rate += 1;
        }

        int[] battle_value = new int[12];
        for (int i = 0; i < 5; i++)
        {
            int state = slave_state_data[5 + i] + gameData.stateAddPerLevel[level] + SlaveItemState(slave_state_data, 3 + i);
            battle_value[2 + i] = state * state_rate / 10;
        }
        int balance = gameData.mercenaryLevelBalance[level];
        battle_value[0] = (balance + battle_value[2] * 2 + SlaveItemState(slave_state_data, 2)) * (100 + grade_add[0]) / 100 * (10 + pcSkillLevel[21]) / 10;
        battle_value[1] = (balance / 2 + battle_value[4] + SlaveItemState(slave_state_data, 1)) * (100 + grade_add[0]) / 100;
        battle_value[7] = (balance + battle_value[4]) * 10 * (100 + grade_add[1]) / 100 * (10 + pcSkillLevel[22]) / 10;
        battle_value[8] = battle_value[7] * slave_state_data[3] / 500;
        battle_value[9] = 100 + battle_value[3] / 2 + 5 * pcSkillLevel[20];
        battle_value[10] = battle_value[3] / 4;
        battle_value[11] = battle_value[5] * 2 + battle_value[6] * 3;
        return battle_value;
    }

    /// <summary>An option of the mercenary's weapon and ring together.</summary>
    private static int SlaveItemState(int[] slave_state_data, int state_type)
    {
        return Single.Instance.gameData.GetStateAtItem(state_type, slave_state_data[12]) + Single.Instance.gameData.GetStateAtItem(state_type, slave_state_data[13]);
    }

    /// <summary>The battle values of every slot from their state rows (before a battle builds its units).</summary>
    public void MercenaryBattleDataAllRenew()
    {
        slaveBattleData = new int[12][];
        for (int i = 0; i < 12; i++)
        {
            slaveBattleData[i] = GetSlaveBattleValue(slaveStateData[i]);
        }
    }

    /// <summary>The condition 0..1 (state [3] out of 500).</summary>
    public float GetMercenaryCondition(int slave_num)
    {
        return slaveStateData[slave_num][3] / 500f;
    }

    public int HaveSlaveNum()
    {
        int have_num = 0;
        for (int i = 0; i < isHaveSlave.Length; i++)
        {
            if (isHaveSlave[i])
            {
                have_num++;
            }
        }
        return have_num;
    }

    /// <summary>The hire limit: the mercenary slots the save keeps.</summary>
    public int MaxSlaveNum()
    {
        return isHaveSlave.Length;
    }

    public bool IsSlaveMax()
    {
        return HaveSlaveNum() >= MaxSlaveNum();
    }

    public void SlaveStateDataSave(int slave_num, int[] slave_state_data)
    {
        SPrefs.SetString("SlaveStateData" + slave_num, string.Join(",", slave_state_data));
    }

    /// <summary>
    /// A new offer's state row: grade 0, each step up a 3 in 10 chance (up to 5), level 1, a class
    /// 0..5, full condition (500), the five stats 5..10 plus 2 a grade, no weapon, ring or books.
    /// </summary>
    public int[] GetSlaveRandomStateData()
    {
        int grade = 0;
        while (grade < 5 && Random.Range(0, 10) < 3)
        {
            grade++;
        }
        int[] state = new int[17];
        state[0] = grade;
        state[1] = 1;
        state[2] = Random.Range(0, 6);
        state[3] = 500;
        for (int i = 5; i < 10; i++)
        {
            state[i] = Random.Range(5, 11) + grade * 2;
        }
        return state;
    }

    /// <summary>Shows the hire offer of the unit the player talked to (a town helper or a pub mercenary).</summary>
    private void SlaveBuyOpen(PasserbySlaveAction slave)
    {
        GlobalBottomUIOnOff(false);
        QuickSlotUIOnOff(false);
        FindObjectOfType<UI_SlaveBuy>().SlaveBuyCall(slave.myStateData, slave.myModelData, slave.myType, slave.myNameNum, slave.buyType);
    }

    /// <summary>
    /// The hire (UI_SlaveBuy.SlaveBuyConfirm, which has already moved its popup away): refused with
    /// a message when gold (buy type 1) or gems (2, 3) fall short of the price or the roster is full;
    /// else paid, put in the first free slot as new and not resting, and saved. A town helper then
    /// walks off to the slot's hold point and its master goes on.
    /// </summary>
    public void SlaveBuyConfirm(int[] slave_state_data, int[] slave_model_data, int price, int name_num, int buy_type)
    {
        int refuse_text = 0;
        if (buy_type == 1 && haveGold < price)
        {
            refuse_text = 299;
        }
        else if ((buy_type == 2 || buy_type == 3) && haveGem < price)
        {
            refuse_text = 818;
        }
        else if (IsSlaveMax())
        {
            refuse_text = 300;
        }
        if (refuse_text > 0)
        {
            BrieflyMessageCall(739, refuse_text);
            SlaveBuyCalcle();
            return;
        }

        if (buy_type == 1)
        {
            HaveGoldChange(-price);
        }
        else if (buy_type == 2 || buy_type == 3)
        {
            HaveGemChange(-price);
        }

        int slave_num = System.Array.IndexOf(isHaveSlave, false);
        isHaveSlave[slave_num] = true;
        slaveStateData[slave_num] = new int[17];
        System.Array.Copy(slave_state_data, slaveStateData[slave_num], slave_state_data.Length < 17 ? slave_state_data.Length : 17);
        slaveModelData[slave_num] = (int[])slave_model_data.Clone();
        slaveName[slave_num] = name_num;
        isSlaveNew[slave_num] = true;
        isSlaveBreakTime[slave_num] = false;
        isSlaveGoodCondition[slave_num] = false;
        slaveBattleData[slave_num] = GetSlaveBattleValue(slaveStateData[slave_num]);
        SlaveDataSave(slave_num);
        BrieflyMessageCall(739, 790);

        TownManager town = Single.Instance.townManager;
        if (town != null && town.nowOnceTalkNum >= 0)
        {
            PasserbyAction master = town.passerbyHumanAction[town.nowOnceTalkNum];
            master.mySlave.transform.parent = null;
            master.GoToTownPosToSlave(town.slaveHoldTR[slave_num].position, slave_num);
            master.SlaveSelled();
            master.gameObject.name = "Passerby";
            town.nowOnceTalkNum = -1;
        }
        ResourceManager pub = Single.Instance.resourceManager;
        if (pub != null && pub.isNowPub)
        {
            pub.PubMercenaryHired();
        }
        GlobalBottomUIOnOff(true);
        QuickSlotUIOnOff(true);
        ObjSelectDelayTrueCall();
    }

    /// <summary>The hire offer closed without a hire: the HUD comes back, a town helper's master walks on.</summary>
    public void SlaveBuyCalcle()
    {
        TownManager town = Single.Instance.townManager;
        if (town != null && town.nowOnceTalkNum >= 0)
        {
            town.OnceTalkCancle();
        }
        if (Single.Instance.resourceManager != null)
        {
            Single.Instance.resourceManager.isNowPub = false;
        }
        GlobalBottomUIOnOff(true);
        QuickSlotUIOnOff(true);
        ObjSelectDelayTrueCall();
    }

    /// <summary>
    /// A mercenary is dismissed (UI_SlaveBuy.BanishYes, which then frees the slot): its weapon, ring
    /// and skill books (state [12]..[15], 0 or 1 none) go back to the inventory, and its name is free
    /// again.
    /// </summary>
    public void BanishMercenaryItemReturn(int slave_num)
    {
        ArrayList item_list = new ArrayList();
        for (int i = 12; i <= 15; i++)
        {
            if (slaveStateData[slave_num][i] > 1)
            {
                item_list.Add(slaveStateData[slave_num][i]);
                item_list.Add(1);
            }
            slaveStateData[slave_num][i] = 0;
        }
        if (item_list.Count > 0 && inventoryAction.ItemAddCall(item_list, true).Count > 0)
        {
            BrieflyMessageCall(49, 50);
        }
        slaveName[slave_num] = -1;
        isSlaveNew[slave_num] = false;
        SlaveDataSave(slave_num);
    }

    /// <summary>
    /// Stores a package for the camp's package box (src/Defense_BattleUIManager.cs:869): the list as
    /// given ([0] title text, [1] body text, then item id and count pairs, id 0 none), packages kept
    /// in "PackageList" apart by "/".
    /// </summary>
    public void PackageAdd(ArrayList package_list)
    {
        string package = string.Join(",", package_list.ToArray());
        string saved = SPrefs.GetString("PackageList");
        SPrefs.SetString("PackageList", saved.Length == 0 ? package : saved + "/" + package);
    }

    // ---------------------------------------------------------------- K: defense battle

    /// <summary>
    /// A mercenary's model for battle: its look with the weapon it holds (state [12], a graded id
    /// by its first three digits) as weaponItemModelData gives it; without a weapon it fights with
    /// bare hands, so none is shown.
    /// </summary>
    public int[] GetMercenaryEquipModelData(int slave_num)
    {
        int[] model_data = (int[])slaveModelData[slave_num].Clone();
        model_data[8] = -1;
        ItemModelPut(model_data, 8, Single.Instance.gameData.weaponItemModelData, slaveStateData[slave_num][12]);
        return model_data;
    }

    /// <summary>
    /// A random look for a defense enemy of a class 1..6 (NPCAction: 1 sword and shield, 2 two
    /// blades, 3 two-handed sword, 4 crossbow, 5 and 6 staff): gender, body, hair, a helmet or none
    /// and a beard or none; the weapon of the class (model types 2-7 as the mercenaries' weapons),
    /// of a better material every 50 stage levels.
    /// </summary>
    public int[] GetEnemyModelRandomInfo(int level, int class_type)
    {
        int[] class_weapon = { -1, 2, 3, 4, 5, 6, 7 };
        int gender = Random.Range(1, 3);
        int[] model_data = new int[27];
        model_data[0] = gender;
        model_data[1] = Random.Range(0, 18);
        model_data[2] = Random.Range(1, 3);
        model_data[3] = Random.Range(1, 4);
        model_data[4] = gender;
        model_data[5] = Random.Range(1, 17);
        model_data[6] = Random.Range(1, 8);
        model_data[7] = 1;
        model_data[8] = class_weapon[class_type];
        model_data[9] = 1 + level / 50;
        model_data[10] = 1;
        model_data[11] = Random.Range(-1, 12);
        model_data[12] = 1;
        model_data[13] = 1;
        model_data[14] = -1;
        model_data[17] = 1;
        model_data[18] = gender == 1 ? Random.Range(-1, 2) : -1;
        model_data[19] = 1;
        model_data[20] = 1;
        model_data[21] = class_type == 1 ? 0 : -1;
        model_data[22] = 1;
        model_data[23] = 1;
        model_data[24] = -1;
        return model_data;
    }

    /// <summary>Saves the best wave reached on each defense stage (bestWaveAtArea).</summary>
    public void DefenseBestWaveSave()
    {
        SPrefs.SetString("BestWaveAtArea", string.Join(",", bestWaveAtArea));
    }

    // ---------------------------------------------------------------- L: arena and plunder

    /// <summary>
    /// An arena enemy's battle values, laid out as a mercenary's (GetSlaveBattleValue): [0] attack,
    /// [1] defence, [7] max HP, [8] HP. An enemy of a level is as strong as the defense's enemies of
    /// that level (monBaseBattleData: [0] HP, [1] damage, no defence); as there, the class changes
    /// the weapon, not the values. A new row each call, as the unit writes its HP into it.
    /// </summary>
    public int[] GetEnemyBattleValue(int level, int class_type)
    {
        int[] base_data = Single.Instance.gameData.monBaseBattleData[level];
        int[] battle_value = new int[12];
        battle_value[0] = base_data[1];
        battle_value[7] = base_data[0];
        battle_value[8] = base_data[0];
        return battle_value;
    }

    /// <summary>
    /// Called by every unit left without a target in a type-0 battle (src/MercenaryAction.cs:2192,
    /// src/OrcAction.cs:1910): no defender is left, the plunder is won. The first call ends it (the
    /// others' are ignored until WorldControlManager.WorldControlSetting clears the flag): the win
    /// is told and, a moment later, the world map opens for the way on.
    /// </summary>
    public void BattleEnd()
    {
        if (isBattleEnding)
        {
            return;
        }
        isBattleEnding = true;
        BrieflyMessageCall(680, 681);
        StartCoroutine(BattleEndWorldMapOpen());
    }

    IEnumerator BattleEndWorldMapOpen()
    {
        yield return new WaitForSeconds(3f);
        worldMapAction.WorldMapCall();
    }
}
